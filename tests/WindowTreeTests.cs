/*
 * An enable tree is a LIST, which is why it is passed to ListInit and ListCount, of windows added
 * with their enabled state at that moment. It can force every window on or off, set one node,
 * restore the recorded states, or be copied. Made-up pointer values serve as window handles, and
 * Module1 tracks an enabled flag for each one.
 */
using Xunit;

public unsafe class WindowTreeTests {
    private static int[] Enabled(HWND__*[] windows) {
        int[] enabled = new int[windows.Length];
        for (int index = 0; index < windows.Length; index++) {
            enabled[index] = Module1.IsWindowEnabled(windows[index]);
        }
        return enabled;
    }

    [Fact]
    public void DisableAllAndRestoreEachWindow() {
        HWND__*[] windows = { (HWND__*)0x5101, (HWND__*)0x5102, (HWND__*)0x5103 };
        lutl_EnableWindowTree tree, copy;
        Module1.ListInit((LIST*)&tree);
        Module1.ListInit((LIST*)&copy);
        // The middle window is disabled before it is added, so the recorded state of 0 can be seen
        // after a restore.
        Module1.EnableWindow(windows[1], 0);
        foreach (HWND__* hwnd in windows) {
            Module1.EnableTreeAdd(&tree, hwnd);
        }
        Assert.Equal(3, Module1.ListCount((LIST*)&tree));
        // Nodes are indexed from zero, so with three entries index 3 is null.
        Assert.True(Module1.EnableTreeGetNode(&tree, 3) == null);
        Assert.True(Module1.EnableTreeContains(&tree, windows[2]));
        Assert.False(Module1.EnableTreeContains(&tree, (HWND__*)0x5104));

        Module1.EnableTreeSet(&tree, 0);
        Assert.Equal(new[] { 0, 0, 0 }, Enabled(windows));
        Module1.EnableTreeRestore(&tree);
        Assert.Equal(new[] { 1, 0, 1 }, Enabled(windows));
        Module1.EnableNodeSet(Module1.EnableTreeGetNode(&tree, 2), 0);
        Assert.Equal(new[] { 1, 0, 0 }, Enabled(windows));

        Module1.EnableTreeAssign(&copy, &tree);
        Module1.EnableTreeSet(&tree, 1);
        // Restoring the copy gives 1,0,1, the states recorded when the windows were added, not the
        // 1,0,0 that held when the copy was made.
        Module1.EnableTreeRestore(&copy);
        Assert.Equal(3, Module1.ListCount((LIST*)&copy));
        Assert.Equal(new[] { 1, 0, 1 }, Enabled(windows));
    }
}
