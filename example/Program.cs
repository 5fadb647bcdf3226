/*
 * Example: prints the level figures for an experience total, loads an account's Setting, prints
 * what it holds, records the given friends in Global.allQQFriendInfo and saves everything back.
 * Usage: dotnet run --project example -- <qq> <exp> [friend ...]
 */
using System;
using System.Collections;
using System.Linq;
using com.pelnedor.util;
using log4net.Config;

namespace com.pelnedor.example
{
    class Program
    {
        static int Main(string[] args)
        {
            // exp stays 0 unless parsing succeeds; a missing account or an exp that is not a whole
            // int ends the run with exit code 1 before anything is read or written.
            int exp = 0;
            if (args.Length < 2 || !Int32.TryParse(args[1], out exp))
            {
                Console.WriteLine("usage: dotnet run --project example -- <qq> <exp> [friend ...]");
                return 1;
            }
            // log4net's basic setup sends log output to the console.
            BasicConfigurator.Configure();
            string qq = args[0];

            int level = LevelUtil.getLevel(0, exp);
            // With exp 700 this prints "level 2: 100/600 exp, bounds 600-1200", the same figures
            // LevelUtilTest expects.
            Console.WriteLine("level " + level + ": " + LevelUtil.getMyExp(level, exp) + "/" + LevelUtil.getMaxExp(level)
                + " exp, bounds " + LevelUtil.getMinExpByLevel(level) + "-" + LevelUtil.getMaxExpByLevel(level));

            // SettingTest shows that a new account gets the defaults, and that a finished earlier
            // day is moved into allStatInfo with today's counters reset.
            Setting setting = new Setting(qq, Setting.USER_LEVEL_FREE_USER);
            Console.WriteLine("options: needLowLevelFight=" + setting.needLowLevelFight + " needLowStrenthFight=" + setting.needLowStrenthFight
                + " needLowMinJieFight=" + setting.needLowMinJieFight + " needLowSpeedFight=" + setting.needLowSpeedFight
                + " needLowShengLv=" + setting.needLowShengLv);
            Console.WriteLine("  lowLevelFight=" + setting.lowLevelFight + " lowStrengthFight=" + setting.lowStrengthFight
                + " lowMinJieFight=" + setting.lowMinJieFight + " lowSpeedFight=" + setting.lowSpeedFight
                + " lowShengLv=" + setting.lowShengLv + " howmanyMaxRefreshFight=" + setting.howmanyMaxRefreshFight);
            Console.WriteLine("  autoFight=" + setting.autoFight + " needAutoDoTask=" + setting.needAutoDoTask
                + " autoDoTaskBianHao=" + setting.autoDoTaskBianHao + " autoSteal=" + setting.autoSteal
                + " autoClaim=" + setting.autoClaim + " blessAll=" + setting.blessAll + " autoRest=" + setting.autoRest);
            Console.WriteLine("today: run " + setting.howmanyTimeRunToday + " s, stealJYToday=" + setting.stealJYToday
                + " stealRYToday=" + setting.stealRYToday + ", lastStatTime=" + setting.lastStatTime);
            Console.Write("archived days: " + setting.allStatInfo.Count);
            if (setting.allStatInfo.Count > 0)
            {
                // allStatInfo is an untyped list, so the newest archived day is cast back to
                // StatInfo; the Count check keeps index -1 from being read on an empty list.
                StatInfo last = (StatInfo)setting.allStatInfo[setting.allStatInfo.Count - 1];
                Console.Write(", last ran " + last.howmanyTimeRunToday + " s, lastStatTime=" + last.lastStatTime);
            }
            Console.WriteLine();
            Console.WriteLine("lists: allMTD " + setting.allMTD.Count + ", allBMD " + setting.allBMD.Count
                + ", allGuanZhu " + setting.allGuanZhu.Count);

            // Every argument after exp becomes the friend list and replaces any earlier entry for
            // this qq; with no extra arguments an empty list is stored. The list must be in place
            // before saveSetting, which writes it to allFriend.data.
            QQ农牧神偷.Global.allQQFriendInfo[qq] = new ArrayList(args.Skip(2).ToArray());
            setting.saveSetting();
            Console.WriteLine("saved to ./" + qq + "/");
            return 0;
        }
    }
}
