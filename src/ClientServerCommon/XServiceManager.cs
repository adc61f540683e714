/*
 * Process-wide list of started services, used to stop them all in priority order.
 */
using System;
using System.Collections.Generic;

namespace ClientServerCommon
{
    public class XServiceManager
    {
        protected static XServiceManager instance;
        public static XServiceManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new XServiceManager();
                }
                return instance;
            }
        }

        public void StopAll()
        {
            // Enum.GetValues returns the XPrior members sorted by underlying value, so services
            // stop group by group from the lowest value up, in the order they were added within a
            // group. Because Stop does not wait for threads, a later group can begin stopping
            // while an earlier group's threads are still finishing their pass.
            Array allXPriors = Enum.GetValues(typeof(XPrior));
            foreach( XPrior prior in allXPriors )
            {
                LogUtilServer.All.InfoFormat("Stop All Service : <{0}> ", prior);
                foreach (XService service in xserviceList)
                {
                    if (service.StopPrior == prior)
                    {
                        service.Stop();
                    }
                }
            }
        }

        private List<XService> xserviceList = new List<XService>();

        public void AddService(XService service)
        {
            lock (xserviceList)
            {
                xserviceList.Add(service);
            }
        }

        public void RemoveService(XService service)
        {
            lock (xserviceList)
            {
                xserviceList.Remove(service);
            }
        }

        public XService GetService(XService service)
        {
            // Matches by reference, returning the same instance when it is registered and null
            // otherwise.
            return xserviceList.Find(p => p == service);
        }
    }
}
