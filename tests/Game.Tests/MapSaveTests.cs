/*
 * Checks that MapSaveData keys depth entries by currentdepth: a second AddDepthInfo for depth 2
 * replaces the first, and an unsaved depth returns null.
 */
using Xunit;

public class MapSaveTests
{
    [Fact]
    public void A_depth_saved_twice_keeps_the_later_state_and_an_unsaved_depth_is_null()
    {
        var save = new MapSaveData();
        save.AddDepthInfo(new DepthSaveData { currentdepth = 2 });
        var later = new DepthSaveData { currentdepth = 2 };
        save.AddDepthInfo(later);

        Assert.Single(save.Depths);
        Assert.Same(later, save.GetDepthInfo(2));
        Assert.Null(save.GetDepthInfo(3));
    }
}
