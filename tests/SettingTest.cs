/*
 * Checks that Setting loads and saves its files under ./<qq>/, with each test using its own
 * account folder. An unknown account must get the defaults, and saving must write the ini options,
 * the list data files and the friend list taken from Global.allQQFriendInfo. Unreadable values
 * must each fall back to their defaults, and a lastStatTime from an earlier day must be archived
 * as one StatInfo. xUnit calls Dispose after each test, which removes the folders and friend
 * entries so no state passes from one test to the next.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using com.pelnedor.util;
using QQ农牧神偷;
using Xunit;

namespace com.pelnedor.tests
{
    // One class, so the tests that share Global.allQQFriendInfo run one after another.
    public class SettingTest : IDisposable
    {
        /// <summary>
        /// Each test has its own account, which keeps their folders apart; Dispose walks this same
        /// list.
        /// </summary>
        private static readonly string[] accounts = { "900001", "900002", "900003", "900004", "900005" };

        public void Dispose()
        {
            foreach (string qq in accounts)
            {
                if (Directory.Exists("./" + qq))
                {
                    Directory.Delete("./" + qq, true);
                }
                Global.allQQFriendInfo.Remove(qq);
            }
        }

        /// <summary>
        /// Replaces the whole ini with a [setup] section holding only these lines, so any key left
        /// out is absent and Setting falls back to its default.
        /// </summary>
        private static void writeIni(string qq, string lines)
        {
            Directory.CreateDirectory("./" + qq);
            File.WriteAllText("./" + qq + "/" + qq + ".ini", "[setup]\n" + lines);
        }

        [Fact]
        public void newAccountGetsTheDefaults()
        {
            Setting setting = new Setting("900001", Setting.USER_LEVEL_FREE_USER);

            Assert.True(setting.needLowLevelFight && setting.needLowShengLv && setting.autoSteal && setting.autoClaim && setting.blessAll);
            Assert.False(setting.autoFight || setting.needAutoDoTask);
            Assert.Equal(3, setting.lowLevelFight);
            Assert.Equal(80, setting.lowShengLv);
            Assert.Equal(100, setting.howmanyMaxRefreshFight);
            Assert.Empty(setting.allMTD);
            Assert.Empty(setting.allBMD);
            Assert.Empty(setting.allGuanZhu);
            Assert.Empty(setting.allStatInfo);
            // lastStatTime is compared by local day rather than by the exact second, since
            // construction and this check run at slightly different times.
            Assert.Equal(DateUtil.getCurrentDay(), DateUtil.getDay(setting.lastStatTime));
        }

        [Fact]
        public void savedOptionsListsAndFriendsComeBack()
        {
            Setting setting = new Setting("900002", Setting.USER_LEVEL_FREE_USER);
            setting.needLowLevelFight = false;
            setting.autoFight = true;
            setting.autoSteal = false;
            setting.lowLevelFight = 9;
            setting.howmanyMaxRefreshFight = 42;
            setting.autoDoTaskBianHao = 5;
            setting.needAutoDoTask = true;
            setting.stealJYToday = 7;
            setting.stealRYToday = 8;
            setting.allMTD.Add("m");
            setting.allBMD.Add("b");
            setting.allGuanZhu.Add("g");
            ArrayList friends = new ArrayList { "111", "222" };
            Global.allQQFriendInfo["900002"] = friends;
            // Starting the run 100 s ago should make the saved howmanyTimeRunToday about 100.
            // Saving twice checks that the second save does not add the same 100 again, because
            // the 100-102 range leaves room only for the clock moving on.
            setting.startRunTime = DateUtil.getCurTime() - 100;
            setting.saveSetting();
            setting.saveSetting();

            // ini-parser writes keys as "key = value", which is what this substring matches.
            Assert.Contains("lowLevelFight = 9", File.ReadAllText("./900002/900002.ini"));
            using (FileStream fs = File.OpenRead("./900002/allFriend.data"))
            {
                // allFriend.data holds the Global entry serialized with BinaryFormatter, and the
                // lists are compared element by element.
                Assert.Equal(friends, (ArrayList)new BinaryFormatter().Deserialize(fs));
            }
            Setting loaded = new Setting("900002", Setting.USER_LEVEL_FREE_USER);
            Assert.False(loaded.needLowLevelFight || loaded.autoSteal);
            Assert.True(loaded.autoFight && loaded.needAutoDoTask);
            Assert.Equal(9, loaded.lowLevelFight);
            Assert.Equal(42, loaded.howmanyMaxRefreshFight);
            Assert.Equal(5, loaded.autoDoTaskBianHao);
            Assert.Equal(7, loaded.stealJYToday);
            Assert.Equal(8, loaded.stealRYToday);
            Assert.InRange(loaded.howmanyTimeRunToday, 100, 102);
            Assert.Equal(setting.lastStatTime, loaded.lastStatTime);
            Assert.Equal(new ArrayList { "m" }, loaded.allMTD);
            Assert.Equal(new ArrayList { "b" }, loaded.allBMD);
            Assert.Equal(new ArrayList { "g" }, loaded.allGuanZhu);
        }

        [Fact]
        public void saveWithoutFriendEntryStillWritesListsAndOptions()
        {
            // There is no Global.allQQFriendInfo entry for 900003, so saving must still write the
            // lists and options without it.
            Setting setting = new Setting("900003", Setting.USER_LEVEL_FREE_USER);
            setting.allBMD.Add("b");
            setting.lowShengLv = 60;
            setting.saveSetting();

            Setting loaded = new Setting("900003", Setting.USER_LEVEL_FREE_USER);
            Assert.Equal(new ArrayList { "b" }, loaded.allBMD);
            Assert.Equal(60, loaded.lowShengLv);
        }

        [Fact]
        public void badValuesKeepTheCodesOwnDefaults()
        {
            Setting setting = new Setting("900004", Setting.USER_LEVEL_FREE_USER);
            setting.allBMD.Add("b");
            setting.saveSetting();
            // A data file that is not a serialized list must load as an empty list, while the
            // other lists still load.
            File.WriteAllText("./900004/allMTD.data", "not a list");
            // Here 0 means false, and "abc" is not an int, so lowLevelFight keeps its default of 3
            // while the readable keys beside it still apply.
            writeIni("900004", "needLowLevelFight = 0\nlowLevelFight = abc\nlowStrengthFight = 5\nautoSteal = 0\n"
                + "autoDoTaskBianHao = 4\nstealJYToday = 6\n");

            Setting loaded = new Setting("900004", Setting.USER_LEVEL_FREE_USER);
            Assert.False(loaded.needLowLevelFight);
            Assert.Equal(3, loaded.lowLevelFight);
            Assert.Equal(5, loaded.lowStrengthFight);
            Assert.False(loaded.autoSteal);
            Assert.Equal(4, loaded.autoDoTaskBianHao);
            Assert.Equal(6, loaded.stealJYToday);
            Assert.Empty(loaded.allMTD);
            Assert.Equal(new ArrayList { "b" }, loaded.allBMD);
        }

        [Fact]
        public void finishedDayIsArchivedOnce()
        {
            // Two days (172800 s) back falls on a different local day whatever the current hour,
            // so the stored day counts as finished.
            int twoDaysBack = DateUtil.getCurTime() - 2 * 24 * 3600;
            writeIni("900005", "lastStatTime = " + twoDaysBack + "\nhowmanyTimeRunToday = 55\nstealJYToday = 4\nstealRYToday = 2\n");

            Setting setting = new Setting("900005", Setting.USER_LEVEL_FREE_USER);
            // The finished day becomes exactly one StatInfo carrying the old run time and
            // lastStatTime, and the live counters start again from zero on today.
            StatInfo day = (StatInfo)Assert.Single(setting.allStatInfo);
            Assert.Equal(55, day.howmanyTimeRunToday);
            Assert.Equal(twoDaysBack, day.lastStatTime);
            Assert.Equal(0, setting.howmanyTimeRunToday + setting.stealJYToday + setting.stealRYToday);
            Assert.Equal(DateUtil.getCurrentDay(), DateUtil.getDay(setting.lastStatTime));

            // On the same day nothing is archived and the stored counters are kept; the Setting
            // above was never saved, so no archive exists on disk.
            int today = DateUtil.getCurTime();
            writeIni("900005", "lastStatTime = " + today + "\nhowmanyTimeRunToday = 55\nstealJYToday = 4\nstealRYToday = 2\n");
            setting = new Setting("900005", Setting.USER_LEVEL_FREE_USER);
            Assert.Empty(setting.allStatInfo);
            Assert.Equal(today, setting.lastStatTime);
            Assert.Equal(55, setting.howmanyTimeRunToday);
            Assert.Equal(4, setting.stealJYToday);

            // A time one month back has a different month, which getDay puts in the hundreds
            // place, so its day number differs even when the day of the month matches.
            int monthBack = (int)new DateTimeOffset(DateTime.Now.AddMonths(-1)).ToUnixTimeSeconds();
            Assert.NotEqual(DateUtil.getCurrentDay(), DateUtil.getDay(monthBack));
        }
    }
}
