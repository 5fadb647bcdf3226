/*
 * Pins LevelUtil's figures: exp 200 and 250 give level 1, 0 gives level 0, and 700 gives level 2,
 * whose bounds are 600-1200.
 */
using com.pelnedor.util;
using Xunit;

namespace com.pelnedor.tests
{
    public class LevelUtilTest
    {
        [Fact]
        public void levelFiguresFollowTheThresholds()
        {
            Assert.Equal(1, LevelUtil.getLevel(0, 250));
            Assert.Equal(1, LevelUtil.getLevel(0, 200));
            Assert.Equal(0, LevelUtil.getLevel(0, 0));
            Assert.Equal(2, LevelUtil.getLevel(0, 700));
            // 700 is 100 past level 2's lower bound of 600, and the level spans 1200 - 600 = 600.
            Assert.Equal(100, LevelUtil.getMyExp(2, 700));
            Assert.Equal(600, LevelUtil.getMaxExp(2));
            Assert.Equal(600, LevelUtil.getMinExpByLevel(2));
            Assert.Equal(1200, LevelUtil.getMaxExpByLevel(2));
        }
    }
}
