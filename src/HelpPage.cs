/*
 * Holds a named, ordered list of PageItem entries for one help page. It offers lookup by index or
 * by each item's Over value, removal, logging and XML persistence. The copy constructor builds new
 * PageItem objects from each source item, so a copy does not share list or item objects with its
 * source. WriteFile calls Compress on every item before writing indented UTF-8 XML, and ReadFile
 * parses a file and copies the result into this page. SetDerived passes the same font and texture
 * lists to every item.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.Linq;
using System.Runtime.Serialization.Json;

using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MidaRo.QuadaTor;

using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using NLog;

namespace MidaRo.BribeVan
{

  [Serializable]
  public class HelpPage
  {

    public static string CLASS_NAME = typeof(HelpPage).ToString();

    private static NLog.Logger logger = LogManager.GetCurrentClassLogger();

    ////   Properties

    private string mName;
    public  string Name
    {
      get
      {
        return mName;
      }
      set
      {
        mName = value;
      }
    }
    /// <summary>
    /// Order matters: FindOver and GetOver return the first match, and an index from FindOver can
    /// be passed to RemoveAt.
    /// </summary>
    private List<PageItem> mTheList;
    public List<PageItem> TheList
    {
      get
      {
        return mTheList;
      }
      set
      {
        mTheList = value;
      }
    }


    ////   Methods

    public HelpPage()
    {
      Reset();
    }

    public HelpPage(HelpPage aPage)
    {
      // The source must not be null, since Set reads its list directly.
      Set(aPage);
    }

    public void AddItem(PageItem item)
    {
      mTheList.Add(item);
    }

    public int GetCount()
    {
      return mTheList.Count;
    }

    public PageItem GetItem(int idx)
    {
      // Indexes at or past the end give null.
      if (idx >= mTheList.Count) return null;

      return mTheList[idx];
    }

    public bool RemoveAt(int aIdx)
    {
      // Out-of-range indexes return false and leave the list unchanged.
      if (aIdx < 0 || aIdx >= mTheList.Count)
        return false;
      mTheList.RemoveAt(aIdx);
      return true;
    }

    public int FindOver(int aOver)
    {
      // Linear scan that returns the first index whose Over equals aOver, or -1 when none does.
      for (int i = 0; i < mTheList.Count; i++)
      {
        PageItem pi = mTheList[i];
        if (pi.Over == aOver)
          return i;
      }
      return -1;
    }

    public override string ToString()
    {
      // One line per item with its index, ending with a closing marker.
      string s = "HelpPage: Name='"+mName+"', item count="+mTheList.Count()+"\r\n";
      for (int i = 0; i < mTheList.Count(); i++)
      {
        s = s + "[" + i + "]:" + mTheList[i].ToString() + "\r\n";
      }
      s = s + "End of HelpPage";
      return s;
    }

    public void Logit(string indent, string hdr, LogLevel lvl)
    {
      // Logs every item in its full form, indented two spaces more than the header; LogitL does
      // the same with each item's short form.
      logger.Log(lvl, indent+hdr+" HelpPage: Name='"+mName+"', item count="+mTheList.Count()+":");
      for (int i = 0; i < mTheList.Count(); i++)
      {
        mTheList[i].Logit(indent + "  ", "[" + i + "]:", lvl);
      }
      logger.Log(lvl, indent+"End of HelpPage");
    }

    public void LogitL(string indent, string hdr, LogLevel lvl)
    {
      logger.Log(lvl, indent+hdr+" HelpPage: Name='"+mName+"', item count="+mTheList.Count()+":");
      for (int i = 0; i < mTheList.Count(); i++)
      {
        mTheList[i].LogitL(indent + "  ", "[" + i + "]:", lvl);
      }
      logger.Log(lvl, indent+"End of HelpPage");
    }


    // Serialize the class as xml and return as string
    public string ToXML()
    {
      try
      {
        MemoryStream stream = new MemoryStream();
        XmlSerializer serial = new XmlSerializer(typeof(HelpPage));
        // Writes indented XML, two spaces per level, into the memory stream as UTF-8 bytes, which
        // are then decoded back into a string.
        XmlTextWriter xw = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
        xw.Formatting = Formatting.Indented;
        xw.Indentation = 2;
        serial.Serialize(xw, this);
        stream = (MemoryStream)(xw.BaseStream);
        string returnValue = UTF8ByteArrayToString(stream.ToArray());
        return returnValue;
      }
      catch (Exception e)
      {
        logger.Error("HelpPage.ToXML: Exception '" + e + "'");
        throw new Exception("HelpPage_ToXML", e);
      }
    }

    private static string UTF8ByteArrayToString(Byte[] characters)
    {
      UTF8Encoding encoding = new UTF8Encoding();
      string constructedString = encoding.GetString(characters);
      return (constructedString);
    }


    // Create HelpPage from serialized data in xml string
    public HelpPage FromXML(string xml)
    {
      // Ignores this instance. Null or empty text gives null, and a parse failure is logged and
      // rethrown wrapped.
      HelpPage page = null;

      if (xml != null && xml.Length > 0)
      {
        try
        {
          XmlSerializer serial = new XmlSerializer(typeof(HelpPage));

          page = (HelpPage)serial.Deserialize(new StringReader(xml));
        }
        catch (Exception e)
        {
          logger.Error("HelpPage.FromXML: Got exception '" + e + "'");
          throw new Exception("HelpPage_FromXML", e);
        }
      }

      return page;
    }


    public bool WriteFile(string fileName)
    {
      // A failure at any step is logged and reported as false rather than thrown.
      try
      {
        // Items are compressed in place, so saving also changes the items held in memory.
        for (int i = 0; i < mTheList.Count; i++)
        {
          mTheList[i].Compress();
        }
        string fileData = ToXML();
        using StreamWriter sw = new StreamWriter(fileName);
        sw.Write(fileData);
        sw.Close();
      }
      catch (Exception e)
      {
        logger.Error(CLASS_NAME + ".WriteFile: Got exception '" + e + "'");
        return false;
      }
      return true;
    }

    public bool ReadFile(string fileName)
    {
      string fileContent;
      try
      {
        StreamReader sr = new StreamReader(fileName);
        fileContent = sr.ReadToEnd();
        sr.Close();

        // Replaces this page's name and list with copies of the parsed page. An empty file makes
        // FromXML return null, Set then throws inside the try, and the method returns false.
        Set(FromXML(fileContent));
      }
      catch (Exception e)
      {
        logger.Error(CLASS_NAME + ".ReadFile: Got exception '" + e + "'");
        return false;
      }
      return true;
    }

    public static bool Tester()
    {
      // Self-check that logs each step. It returns false if FindOver(5) misses, FindOver(2) finds
      // something, or removing the found item fails; otherwise it returns true.
      logger.Info("");
      PageItem pi1 = new PageItem();
      logger.Info(CLASS_NAME+".Tester:2: empty pi1='"+pi1.ToString()+"'");
      PageItem pi2 = new PageItem(5,10,"",12,"green","text","image", null, null);
      pi2.Logit("  ", CLASS_NAME+".Tester:3: pi2:", LogLevel.Info);
      PageItem pi3 = new PageItem(pi2);
      pi3.Link = "link";
      pi3.Over = 20;
      pi3.Compress();
      pi3.LogitL("  ", CLASS_NAME + ".Tester:3.5: pi3:", LogLevel.Info);
      HelpPage gl1 = new HelpPage();
      gl1.AddItem(pi1);
      gl1.Logit("  ", CLASS_NAME+".Tester:4: 1 item list:", LogLevel.Info);

      // gl2 gets its own copied list, so the two items added next do not appear in gl1.
      HelpPage gl2 = new HelpPage(gl1);
      gl2.AddItem(pi2);
      gl2.AddItem(pi3);
      logger.Info("  "+CLASS_NAME+".Tester:4.5: 3 item list='"+gl2.ToString());

      int n = gl2.FindOver(5);
      if (n < 0)
      {
        logger.Error(CLASS_NAME+".Tester: FindOver(5) failed, returning false");
        return false;
      }
      int m = gl2.FindOver(2);
      if (m >= 0)
      {
        logger.Error(CLASS_NAME+".Tester: FindOver(2) succeeded, returning false");
        return false;
      }
      bool stat = gl2.RemoveAt(n);
      if (!stat)
      {
        logger.Error(CLASS_NAME+".Tester: gl2.RemoveAt("+n+") failed, returning false");
        return false;
      }
      gl2.LogitL("  ", CLASS_NAME+".Tester:5: After remove, gl2:", LogLevel.Info);

      return true;
    }

    public PageItem GetOver(int aOver)
    {
      // Same first-match rule as FindOver, but returns the item itself, or null when no item
      // matches.
      foreach (PageItem pi in mTheList)
      {
        if (pi.Over == aOver)
          return pi;
      }
      return null;
    }

    public void Compress()
    {
      foreach (PageItem pi in mTheList)
      {
        pi.Compress();
      }
    }

    public void SetDerived(SpriteFontList aFontList, TextureList aTextureList)
    {
      foreach (PageItem pi in mTheList)
      {
        // Every item receives the same font and texture lists.
        pi.SetDerived(aFontList, aTextureList);
      }
    }

    ///   PRIVATE METHODS

    private void Reset()
    {
      // A new page starts with an empty list rather than null.
      mTheList = new List<PageItem>();
      mName    = "";
    }

    private void Set(HelpPage from)
    {
      // Each item is copied through PageItem's copy constructor, so the source list itself is
      // never shared.
      mTheList = new List<PageItem>();
      for (int i = 0; i < from.mTheList.Count; i++)
      {
        mTheList.Add(new PageItem(from.mTheList[i]));
      }
      mName = from.mName;
    }

  }

}
