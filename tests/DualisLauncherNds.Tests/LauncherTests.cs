/*
 * These tests run the launcher assembly as a child dotnet process, with PAPATH set and a chosen
 * working folder, and compare its standard output with expected text. Each test makes a fresh
 * temporary folder of empty files and passes it, or its parent as working folder, to the launcher.
 * Expected output includes lines naming an emulator path under the stubs folder followed by " got:
 * " and a rom path.
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

namespace DualisLauncherNds.Tests;

public class LauncherTests
{
    const string PaPath = "/c/devkitpro/PAlib", DeSmuME = "c:/devkitpro/PAlib/Emulators/DeSmuME.exe";
    /// <summary>
    /// For a source path such as /repo/tests/DualisLauncherNds.Tests/LauncherTests.cs, the three
    /// ".." steps strip the file name and two folders, giving /repo/stubs.
    /// </summary>
    static readonly string Stubs = Path.GetFullPath(Path.Combine(Source(), "../../../stubs"));

    static string Source([CallerFilePath] string path = "") => path;

    static string Run(string workingFolder, string papath, params string[] args)
    {
        var start = new ProcessStartInfo("dotnet") { WorkingDirectory = workingFolder, RedirectStandardOutput = true };
        start.ArgumentList.Add(typeof(NdsLauncher.NdsLauncher).Assembly.Location);
        foreach (string arg in args) start.ArgumentList.Add(arg);
        start.Environment["PAPATH"] = papath;
        using Process run = Process.Start(start);
        // Reading all output before WaitForExit keeps the child from blocking on a full output
        // pipe.
        string output = run.StandardOutput.ReadToEnd();
        run.WaitForExit();
        return output;
    }

    static string Folder(string name, params string[] files)
    {
        // A new temporary parent per call lets names like "c:" be reused without collisions.
        string folder = Directory.CreateTempSubdirectory().CreateSubdirectory(name).FullName;
        foreach (string file in files) File.WriteAllText(Path.Combine(folder, file), "");
        return folder;
    }

    [Fact]
    public void DeSmuMELoadsTheRomOfTheFolder()
    {
        string folder = Folder("my roms", "readme.txt", "game.nds");
        string rom = folder + "/game.nds";
        Assert.Equal($"Loading game.nds\n{DeSmuME}\n{rom}\n{Stubs}/{DeSmuME} got: {rom}\n",
            Run(Stubs, PaPath, "DeSmuME", folder));
    }

    [Fact]
    public void NoGbaInAnyCaseGetsTheScRom()
    {
        string folder = Folder("roms", "game.nds");
        Assert.Contains($"{Stubs}/c:/devkitpro/no$gba/no$gba.exe got: {folder}/game.sc.nds\n",
            Run(Stubs, "", "NO$GBA", folder));
    }

    [Fact]
    public void NoArgumentsLoadsTheRomOfDriveC()
    {
        string folder = Folder("c:", "hello.nds");
        Assert.Contains($"{Stubs}/{DeSmuME} got: {folder}/hello.nds\n",
            Run(Path.GetDirectoryName(folder), Stubs + "/c:/devkitpro/PAlib"));
    }

    [Fact]
    public void OneRomIsStartedAndNoneWithoutARom()
    {
        string two = Run(Stubs, PaPath, "DeSmuME", Folder("two", "a.nds", "b.nds"));
        // Exactly one " got: " splits the output into two parts, so only one of the two roms is
        // started.
        Assert.Equal(2, two.Split(" got: ").Length);
        // Only "game.nds.txt" exists here, so no rom is found and no output is expected.
        Assert.Equal("", Run(Stubs, PaPath, "DeSmuME", Folder("none", "game.nds.txt")));
    }
}
