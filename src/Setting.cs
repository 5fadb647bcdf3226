/*
 * Keeps one account's options, lists and daily counters, keyed by the qq string. The constructor
 * stores qq and userLevel, then init loads four ArrayLists from binary files under ./<qq>/ and the
 * scalar options from the ini store, rolls the previous day's figures into allStatInfo, and
 * restarts the run timer. saveSetting goes the other way: it adds the elapsed run time to today's
 * total, writes this account's entry of Global.allQQFriendInfo and the four lists to files, and
 * writes every option to the "setup" section of the ini store.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using log4net;
using System.Runtime.Serialization.Formatters.Binary;

namespace com.pelnedor.util
{
    /// <summary>
    /// Marked serializable for BinaryFormatter; only the lists and the friend entry are written
    /// that way here, while the options go to the ini store.
    /// </summary>
    [Serializable()]//设置该类可序列化
    class Setting
    {
        public bool needExit = false;

        /// <summary>
        /// allBMD, allGuanZhu and allMTD are each saved whole to their own .data file; loadSetting
        /// may replace them with the deserialized list, and init turns a null into an empty list.
        /// </summary>
        public ArrayList allBMD = new ArrayList();

        public ArrayList allGuanZhu = new ArrayList();

        public ArrayList allMTD = new ArrayList();

        /// <summary>
        /// Start of the current run interval; saveSetting adds (now - startRunTime) to
        /// howmanyTimeRunToday and moves it to now.
        /// </summary>
        public int startRunTime = 0;

        /// <summary>
        /// Zero means no stat time yet: doResetStat does nothing while it is zero, and init then
        /// sets it to the current time so a later day change can be detected.
        /// </summary>
        public int lastStatTime = 0;

        public int howmanyTimeRunToday = 0;

        /// <summary>
        /// The needLow* flags are stored as "1"/"0"; on load any value other than "0", including a
        /// missing one, counts as true.
        /// </summary>
        public bool needLowLevelFight = true;

        public bool needLowStrenthFight = true;

        public bool needLowMinJieFight = true;

        public bool needLowSpeedFight = true;

        /// <summary>
        /// Thresholds are stored as decimal strings; a missing or unparsable ini value leaves the
        /// default shown here.
        /// </summary>
        public int lowLevelFight = 3;

        public int lowStrengthFight = 1;

        public int lowMinJieFight = 1;

        public int lowSpeedFight = 1;

        public int howmanyMaxRefreshFight = 100;

        public bool autoFight = false;

        public bool needLowShengLv = true;

        public int lowShengLv = 80;

        public bool needAutoDoTask = false;

        public int autoDoTaskBianHao = 0;

        public bool autoSteal = true;
        public bool autoClaim = true;

        /// <summary>
        /// Used both as the data directory name and as the ini key, so it must be set before any
        /// load or save.
        /// </summary>
        public string qq;
        public int userLevel;

        /// <summary>
        /// Daily counters, saved in the ini store and zeroed by doResetStat when the day changes.
        /// </summary>
        public int stealJYToday;

        public int stealRYToday;

        /// <summary>
        /// Gets one StatInfo per finished day, appended by doResetStat.
        /// </summary>
        public ArrayList allStatInfo = new ArrayList();

        public bool blessAll = true;

        public bool autoRest = true;

        /// <summary>
        /// The dtMismatch* fields and tryNum are neither saved nor loaded by this class.
        /// </summary>
        public int dtMismatchShengLv;

        public int dtMismatchLevel;

        public int dtMismatchStrength;

        public int dtMismatchMinjie;

        public int dtMismatchSpeed;

        public int tryNum;

        public static int USER_LEVEL_FREE_USER = 0;

        public static int USER_LEVEL_XIAO_HAO = 1;

        public static int USER_LEVEL_VIP = 2;

        public static int USER_LEVEL_ADVANCED_VIP = 3; 

        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// qq is assigned before init because every file path and ini lookup in loadSetting uses
        /// it.
        /// </summary>
        public Setting(String qq,int userLevel) 
        {
            this.userLevel = userLevel;
            this.qq = qq;
            this.init();
        }

        /// <summary>
        /// Compares the day of lastStatTime with the current day; for example, if lastStatTime
        /// falls on yesterday, yesterday's run time is archived and the counters restart.
        /// </summary>
        public void doResetStat()
        { 
            // A lastStatTime of 0 skips the rollover, so a first run never archives an empty day.
            if(this.lastStatTime!=0 && DateUtil.getCurrentDay() != DateUtil.getDay(this.lastStatTime))
            { 
                // 每天重制设置

                //将上次放验到统计信息里去 
                StatInfo si = new StatInfo(); 
                si.howmanyTimeRunToday = this.howmanyTimeRunToday; 
                si.lastStatTime = this.lastStatTime; 
                if(this.allStatInfo == null)
                { 
                    this.allStatInfo = new ArrayList(); 
                }
                // The StatInfo is filled before the counters are cleared, so it carries the
                // finished day's values.
                this.allStatInfo.Add(si); 

                // Moving lastStatTime to now makes a second call on the same day a no-op.
                this.lastStatTime = DateUtil.getCurTime();

                // 统计信息
                this.howmanyTimeRunToday = 0;
                // Restarting the timer keeps time spent before the rollover out of the new day's
                // total.
                this.startRunTime = DateUtil.getCurTime();
                this.stealJYToday = 0;
                this.stealRYToday = 0;
            } 
        } 

        /// <summary>
        /// 初始化设置
        /// </summary>
        public void init()
        { 
            // Loading comes first so the null checks and the day rollover act on the stored
            // values, not the defaults.
            this.loadSetting();

            if(this.allMTD == null)
            {
                this.allMTD = new ArrayList();
            }

            //重新设置每天需要设置的设置项 
            this.doResetStat();
            // 防止无限等待不会执行的事件
            if(this.lastStatTime == 0)
            { 
                // Set after doResetStat, so a first run records today and the next day's init can
                // roll it over.
                this.lastStatTime = DateUtil.getCurTime();
            }

            if(this.allBMD == null)
            {
                this.allBMD = new ArrayList();
            }

            if(this.allGuanZhu == null)
            { 
                this.allGuanZhu = new ArrayList();
            } 

            // The timer restarts on every init; saveSetting measures the run time from this point.
            this.startRunTime = DateUtil.getCurTime();

            if(this.allStatInfo == null)
            { 
                this.allStatInfo = new ArrayList(); 
            } 
        }

        /// <summary>
        /// 将设置信息序列化到文件 
        /// </summary> 
        public void saveSetting()
        { 
            // Any failure in the list or ini writes below is logged and skips the rest of the
            // writes.
            try 
            { 
                // The elapsed time since startRunTime is added before lastStatTime and
                // howmanyTimeRunToday are written to the ini store, and the timer restarts so a
                // later save adds only the time since this one.
                this.howmanyTimeRunToday = this.howmanyTimeRunToday + (DateUtil.getCurTime() - this.startRunTime);
                this.startRunTime = DateUtil.getCurTime();
                // 序列化好友信息
                try
                { 
                    if (!Directory.Exists("./" + this.qq))
                    {
                        Directory.CreateDirectory("./" + this.qq);
                    }
                    // FileMode.Create replaces any earlier file completely.
                    using (FileStream fs_Friend = new FileStream("./" + this.qq + "/allFriend.data", FileMode.Create))
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        formatter.Serialize(fs_Friend, QQ农牧神偷.Global.allQQFriendInfo[this.qq]);
                        fs_Friend.Close(); 
                    } 
                } 
                catch(Exception e) 
                { 
                    log.Error(e.Message + e.StackTrace);
                } 

                // Checked again so the list files have a directory even if the block above failed
                // before creating it.
                if (!Directory.Exists("./" + this.qq))
                {
                    Directory.CreateDirectory("./" + this.qq);
                }
                using (FileStream fs_MTD = new FileStream("./" + this.qq + "/allMTD.data", FileMode.Create))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(fs_MTD, this.allMTD);
                    fs_MTD.Close(); 
                }

                using(FileStream fs_BMD = new FileStream("./" + this.qq + "/allBMD.data", FileMode.Create))
                { 
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(fs_BMD, this.allBMD);
                    fs_BMD.Close(); 
                } 

                using(FileStream fs_GZ = new FileStream("./" + this.qq + "/allGuanZhu.data", FileMode.Create))
                { 
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(fs_GZ, this.allGuanZhu);
                    fs_GZ.Close(); 
                } 

                using(FileStream fs_SI = new FileStream("./" + this.qq + "/allStatInfo.data", FileMode.Create))
                { 
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(fs_SI, this.allStatInfo);
                    fs_SI.Close(); 
                } 

                // 序列化配置信息 
                QQIniProperties.setValue(this.qq,"setup","needLowLevelFight",this.needLowLevelFight?"1":"0"); 
                QQIniProperties.setValue(this.qq,"setup","needLowStrenthFight",this.needLowStrenthFight?"1":"0"); 
                QQIniProperties.setValue(this.qq,"setup","needLowMinJieFight",this.needLowMinJieFight?"1":"0"); 
                QQIniProperties.setValue(this.qq,"setup","needLowSpeedFight",this.needLowSpeedFight?"1":"0"); 
                QQIniProperties.setValue(this.qq,"setup","needLowShengLv",this.needLowShengLv?"1":"0"); 

                QQIniProperties.setValue(this.qq,"setup","lowLevelFight",this.lowLevelFight.ToString()); 
                QQIniProperties.setValue(this.qq,"setup","lowStrengthFight",this.lowStrengthFight.ToString());
                QQIniProperties.setValue(this.qq,"setup","lowMinJieFight",this.lowMinJieFight.ToString());
                QQIniProperties.setValue(this.qq,"setup","lowSpeedFight",this.lowSpeedFight.ToString());
                QQIniProperties.setValue(this.qq,"setup","lowShengLv",this.lowShengLv.ToString());
                QQIniProperties.setValue(this.qq,"setup","howmanyMaxRefreshFight",this.howmanyMaxRefreshFight.ToString());
                QQIniProperties.setValue(this.qq,"setup","autoFight",this.autoFight?"1":"0");

                QQIniProperties.setValue(this.qq,"setup","autoDoTaskBianHao",this.autoDoTaskBianHao.ToString()); 
                QQIniProperties.setValue(this.qq,"setup","needAutoDoTask",this.needAutoDoTask?"1":"0");

                // Saving these two lets the day rollover and today's run time survive a restart.
                QQIniProperties.setValue(this.qq,"setup","lastStatTime",this.lastStatTime.ToString()); 
                QQIniProperties.setValue(this.qq,"setup","howmanyTimeRunToday",this.howmanyTimeRunToday.ToString());

                QQIniProperties.setValue(this.qq,"setup","autoSteal",this.autoSteal?"1":"0");
                QQIniProperties.setValue(this.qq,"setup","autoClaim",this.autoClaim?"1":"0"); 
                QQIniProperties.setValue(this.qq,"setup","stealJYToday",this.stealJYToday.ToString()); 
                QQIniProperties.setValue(this.qq,"setup","stealRYToday",this.stealRYToday.ToString()); 
                QQIniProperties.setValue(this.qq,"setup","blessAll",this.blessAll?"1":"0");
                QQIniProperties.setValue(this.qq,"setup","autoRest",this.autoRest?"1":"0");
            }
            catch(Exception e)
            { 
                log.Error(e.Message + e.StackTrace);
            } 
        }

        /// <summary> 
        /// 加载设置到数据结构里去
        /// </summary>
        private void loadSetting()
        { 
            // Each file has its own try; a missing or unreadable file leaves that list as it was,
            // and init replaces a null.
            try 
            { 
                FileInfo f_MTD = new FileInfo("./" + qq + "/allMTD.data");
                if(f_MTD.Exists) 
                {
                    try
                    { 
                        BinaryFormatter formatter = new BinaryFormatter();
                        Stream fstream = f_MTD.OpenRead();
                        // The whole file is read into memory and deserialized from a MemoryStream,
                        // so the file is closed before deserialization.
                        byte[] bt = new byte[fstream.Length];
                        fstream.Read(bt, 0, bt.Length);
                        MemoryStream ms = new MemoryStream(bt);
                        fstream.Close();
                        this.allMTD = (ArrayList)formatter.Deserialize(ms);
                        fstream.Close();
                    }
                    catch (Exception e)
                    { 
                        log.Error(e.Message + e.StackTrace); 
                    } 
                }

                FileInfo f_BMD = new FileInfo("./" + qq + "/allBMD.data");
                if(f_BMD.Exists) 
                {
                    try
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        Stream fstream = f_BMD.OpenRead();
                        byte[] bt = new byte[fstream.Length];
                        fstream.Read(bt, 0, bt.Length);
                        MemoryStream ms = new MemoryStream(bt);
                        fstream.Close();
                        this.allBMD = (ArrayList)formatter.Deserialize(ms);
                        fstream.Close();
                    }
                    catch (Exception e)
                    { 
                        log.Error(e.Message + e.StackTrace);
                    }
                }

                FileInfo f_GZ = new FileInfo("./" + qq + "/allGuanZhu.data");
                if(f_GZ.Exists) 
                {
                    try
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        Stream fstream = f_GZ.OpenRead();
                        byte[] bt = new byte[fstream.Length];
                        fstream.Read(bt, 0, bt.Length);
                        MemoryStream ms = new MemoryStream(bt);
                        fstream.Close();
                        this.allGuanZhu = (ArrayList)formatter.Deserialize(ms);
                        fstream.Close();
                    }
                    catch (Exception e)
                    { 
                        log.Error(e.Message + e.StackTrace);
                    }
                }

                FileInfo f_SI = new FileInfo("./" + qq + "/allStatInfo.data");
                if(f_SI.Exists) 
                {
                    try
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        Stream fstream = f_SI.OpenRead();
                        byte[] bt = new byte[fstream.Length];
                        fstream.Read(bt, 0, bt.Length);
                        MemoryStream ms = new MemoryStream(bt);
                        fstream.Close();
                        this.allStatInfo = (ArrayList)formatter.Deserialize(ms);
                        fstream.Close();
                    }
                    catch (Exception e)
                    { 
                        log.Error(e.Message + e.StackTrace);
                    }
                }

                // 这一项要放在前面加载
                try
                { 
                    // Read early, before the other options.
                    this.lastStatTime = Int32.Parse(QQIniProperties.getValue(this.qq,"setup","lastStatTime")); 
                }
                catch{}

                try
                { 
                    this.lastStatTime = Int32.Parse(QQIniProperties.getValue(this.qq,"setup","lastStatTime")); 
                }
                catch{}
                try
                { 
                    // Run time has its own try, so a bad value here leaves the options below
                    // unaffected.
                    this.howmanyTimeRunToday = Int32.Parse(QQIniProperties.getValue(this.qq,"setup","howmanyTimeRunToday")); 
                }
                catch{}

                // A missing or unparsable number keeps its default; the values after it still load.
                try
                {
                    this.needLowLevelFight = QQIniProperties.getValue(this.qq,"setup","needLowLevelFight")!="0"; 
                    this.needLowStrenthFight = QQIniProperties.getValue(this.qq,"setup","needLowStrenthFight")!="0"; 
                    this.needLowMinJieFight = QQIniProperties.getValue(this.qq,"setup","needLowMinJieFight")!="0"; 
                    this.needLowSpeedFight = QQIniProperties.getValue(this.qq,"setup","needLowSpeedFight")!="0"; 
                    this.needLowShengLv = QQIniProperties.getValue(this.qq,"setup","needLowShengLv")!="0"; 

                    this.lowLevelFight = parseInt(QQIniProperties.getValue(this.qq,"setup","lowLevelFight"),this.lowLevelFight); 
                    this.lowStrengthFight = parseInt(QQIniProperties.getValue(this.qq,"setup","lowStrengthFight"),this.lowStrengthFight);
                    this.lowMinJieFight = parseInt(QQIniProperties.getValue(this.qq,"setup","lowMinJieFight"),this.lowMinJieFight);
                    this.lowSpeedFight = parseInt(QQIniProperties.getValue(this.qq,"setup","lowSpeedFight"),this.lowSpeedFight);
                    this.lowShengLv = parseInt(QQIniProperties.getValue(this.qq,"setup","lowShengLv"),this.lowShengLv);
                    this.howmanyMaxRefreshFight = parseInt(QQIniProperties.getValue(this.qq,"setup","howmanyMaxRefreshFight"),this.howmanyMaxRefreshFight);
                    // autoFight is true only for an exact "1", so a missing value gives false,
                    // unlike autoSteal and autoClaim below.
                    this.autoFight = QQIniProperties.getValue(this.qq,"setup","autoFight")=="1";
                    this.autoSteal = QQIniProperties.getValue(this.qq,"setup","autoSteal")!="0"; 
                    this.autoClaim = QQIniProperties.getValue(this.qq,"setup","autoClaim")!="0";
                }
                catch {} 
                try
                { 
                    this.autoDoTaskBianHao = parseInt(QQIniProperties.getValue(this.qq,"setup","autoDoTaskBianHao"),this.autoDoTaskBianHao); 
                    this.needAutoDoTask = QQIniProperties.getValue(this.qq,"setup","needAutoDoTask")=="1";
                }
                catch {} 
                // Each counter and flag from here on has its own try, so one bad value affects
                // only itself.
                try
                { 
                    this.stealJYToday = Int32.Parse(QQIniProperties.getValue(this.qq,"setup","stealJYToday")); 
                }
                catch{}
                try
                { 
                    this.stealRYToday = Int32.Parse(QQIniProperties.getValue(this.qq,"setup","stealRYToday")); 
                }
                catch{}
                try
                {
                    this.blessAll = QQIniProperties.getValue(this.qq,"setup","blessAll")!="0"; 
                }
                catch{} 
                try
                {
                    this.autoRest = QQIniProperties.getValue(this.qq,"setup","autoRest")!="0"; 
                }
                catch{}

            } 
            catch(Exception e)
            { 
                // Catches anything outside the inner blocks; loading then stops and the remaining
                // fields keep their defaults.
                log.Error(e.Message + e.StackTrace);
            } 
        }

        private static int parseInt(string value,int defaultValue)
        {
            int result;
            return Int32.TryParse(value,out result)?result:defaultValue;
        }
    }
}
