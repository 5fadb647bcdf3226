/*
 * Level L starts at L*(L+1)*100 experience; these helpers give level, progress and bounds.
 */
namespace com.pelnedor.util
{
    class LevelUtil
    { 
        /// <summary>
        /// Climbs while exp reaches the threshold; getLevel(0, 250): 250&gt;=0, 250&gt;=200, not
        /// &gt;=600, returns 1. Exactly 200 returns 1.
        /// </summary>
        public static int getLevel(int level,int exp)
        {
            if(exp >= level * (level+1) * 100)
            { 
                level ++;
                return getLevel(level,exp);
            }
            else
            {
                return level==0?0:level-1;
            }
        } 

        public static int getMyExp(int level,int exp)
        {
            return exp - (level * (level+1) * 100); 
        } 

        /// <summary>
        /// Width of level L; getMaxExp(2) = 1200 - 600 = 600.
        /// </summary>
        public static int getMaxExp(int level)
        { 
            int curLevelExp = level * (level+1) * 100;

            level ++;

            int nextLevelExp = level * (level+1) * 100;

            return nextLevelExp - curLevelExp; 
        } 

        public static int getMinExpByLevel(int level)
        {
            return level * (level+1) * 100; 
        } 

        public static int getMaxExpByLevel(int level)
        {
            level ++;

            return level * (level+1) * 100; 
        } 
    }
}
