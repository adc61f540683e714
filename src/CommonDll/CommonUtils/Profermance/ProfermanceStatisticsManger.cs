/*
 * Process-wide registry of ProfermanceStatistics keyed by name, built on RegisterAble. Get
 * creates an entry on first request, so AddRecord and Reset never need a prior registration.
 */
namespace CommonDll.CommonUtils.Profermance
{
    public class ProfermanceStatisticsManger
        :RegisterAble<string, ProfermanceStatistics>
    {
        /// <summary>
        /// Created during type initialisation, so Instance never returns null.
        /// </summary>
        protected static ProfermanceStatisticsManger instance = new ProfermanceStatisticsManger();

        public static ProfermanceStatisticsManger Instance { get { return instance; } }

        public static object SyncLock = new object();

        public ProfermanceStatistics Get(string _name)
        {
            ProfermanceStatistics result = this.getByKey(_name);
            if (result == null)
            {
                lock (SyncLock)
                {
                    if (result == null)
                    {
                        this.register(_name, new ProfermanceStatistics());
                    }
                }

                // Reads the entry back through getByKey after registering, so the caller receives
                // whatever is stored under the name.
                result = this.getByKey(_name);
            }

            return result;
        }

        public void AddRecord(string _name, double time)
        {
            this.Get(_name).AddRecord(time);
        }

        public void Reset(string _name)
        {
            this.Get(_name).Reset();
        }
    }
}
