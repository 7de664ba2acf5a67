/*
 * Launches an emulator on the first file in a directory whose extension is exactly ".nds". The
 * first argument names the emulator and the second the directory; with fewer than two arguments,
 * c:/ and "Dualis" are used. "no$gba" selects a fixed executable and a ".sc.nds" file, and any
 * other name runs DeSmuME.exe from the Emulators folder under the PAPATH environment variable.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace NdsLauncher
{
    public class NdsLauncher
    {
        private static void Main(string[] Args)
        {
            DirectoryInfo path;
            string emu;
            // A single argument is ignored, so both defaults apply.
            if (Args.Length > 1)
            {
                path = new DirectoryInfo(Args[1]);
                emu = Args[0];   
            }
            else
            {
                path = new DirectoryInfo("c:/");
                emu = "Dualis";
            }
            
            
            FileInfo[] files = path.GetFiles();
            int i;
            
            bool isLoaded = false;
            
            for (i = 0; i < files.Length && !isLoaded; i++)
            {
                // The comparison is case-sensitive, so "GAME.NDS" is skipped.
                if (files[i].Extension == ".nds")
                {
                    Console.WriteLine("Loading " + files[i].Name);
                    isLoaded = true;
                    
                    string EmulatorPath = Environment.GetEnvironmentVariable("PAPATH") + "/Emulators/";
                    string FileToLoad = files[i].FullName;
                    
                    if (emu.ToLower() == "no$gba")
                    {
                        EmulatorPath = "c:/devkitpro/no$gba/no$gba.exe";
                        // For example, "c:/roms/game.nds" becomes "c:/roms/game.sc.nds".
                        FileToLoad = files[i].FullName.Replace(".nds", ".sc.nds");
                    } else
                    {
                        EmulatorPath += "DeSmuME.exe";
                    }
                    
                    // This turns a path like "/c/tools/Emulators/" into "c:/tools/Emulators/".
                    EmulatorPath = EmulatorPath.Replace("/c/", "c:/");
                    EmulatorPath = EmulatorPath.Replace("/d/", "d:/");
                    EmulatorPath = EmulatorPath.Replace("/e/", "e:/");
                    EmulatorPath = EmulatorPath.Replace("/f/", "f:/");
                    EmulatorPath = EmulatorPath.Replace("/g/", "g:/");
                    
                    Console.WriteLine(EmulatorPath);
                    Console.WriteLine(FileToLoad);
                    
                    // The quotes keep a path with spaces as one argument.
                    Process.Start(EmulatorPath, "\"" + FileToLoad + "\"");
                }
            }
        }
    }
}
