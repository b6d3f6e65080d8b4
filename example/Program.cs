using System;
using System.IO;

using MidaRo.BribeVan.Example;

// MyImageButton and the help file are opened from XML/ under the working folder.
Directory.SetCurrentDirectory(AppContext.BaseDirectory);
using (ExampleGame game = new ExampleGame())
{
    game.Run();
}
