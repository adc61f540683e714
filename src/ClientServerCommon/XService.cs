/*
 * Base for background services that run a work step repeatedly on dedicated threads. A subclass
 * supplies OnStart, OnRun, OnStop, OnNewWorkThread and its service type. Start runs OnStart,
 * registers the service with XServiceManager and launches WorkThreadCount threads, each looping in
 * LoopRun while the shared running flag stays set. Stop clears that flag and calls OnStop; each
 * thread leaves after its current pass and removes itself from the thread list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ClientServerCommon
{
    public abstract class XService
    {
        public abstract bool OnStart();
        public abstract void OnStop();
        public abstract void OnRun();
        public abstract void OnNewWorkThread(int threadId);
        public abstract XServiceType GetServiceType();

        private bool m_isRunning = false;
        /// <summary>
        /// Group this service is stopped in when XServiceManager.StopAll walks the priorities.
        /// </summary>
        private XPrior m_stopPrior = XPrior.Normal; ///< 默认关闭优先级是正常

        public bool IsRunning() { return m_isRunning; }
        public XPrior StopPrior { get { return m_stopPrior; } set { m_stopPrior = value; } }

        private List<Thread> m_threadList = new List<Thread>();

        private int m_workThreadCount = 1;///< 默认值，只工作一个线程可以满足大部分需求
        private int m_sleepTime = 0;///< 休眠时间，单位为毫秒（1000分之一秒）
        private int m_steppingCount = 100; ///< 调用一次OnRun()会执行OnRun()函数的次数

        public int WorkThreadCount { get { return m_workThreadCount; } }
        public int SleepTime { get { return m_sleepTime; } }
        public int SteppingCount { get { return m_steppingCount; } }


        /// <summary>
        /// Called before every pass. An override can vary how many OnRun calls the next pass makes;
        /// each thread keeps its own result, and the value set through SetSteppingCount stays.
        /// </summary>
        protected virtual int OnDynamicCalculateStepCount()
        {
            return SteppingCount;
        }

        /// <summary>
        /// Read only when Start creates threads, so it must be called before Start. A value of zero
        /// or less starts no thread, yet the service still registers and reports running.
        /// </summary>
        public void InitWorkThreadCount(int workThreadCount)
        {
            m_workThreadCount = workThreadCount;
        }

        public bool Start()
        {
            LogUtilServer.All.InfoFormat("<Service : {0}> start begin", GetServiceType());

            try
            {
                // If OnStart returns false or throws, the service is neither registered nor given
                // threads, and IsRunning stays false.
                if (!OnStart())
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogUtilServer.All.Error("[ XService Exception ] " + ex.Message, ex);
                return false;
            }

            //(2)添加到统一的服务管理者
            XServiceManager.Instance.AddService(this);


            //(3) 创建工作线程
            m_isRunning = true;
            for ( int i=0; i<WorkThreadCount; i++ )
            {
                Thread thread = new Thread(this.LoopRun);
			    // OnNewWorkThread runs before thread.Start, so the subclass has seen the new
			    // thread's id before that thread calls OnRun.
			    this.OnNewWorkThread(thread.ManagedThreadId);
                lock (m_threadList)
                {
                    m_threadList.Add(thread);
                }
                thread.Start();
                LogUtilServer.All.InfoFormat("<Service : {0}> new ThreadId = [{1}]", GetServiceType(), thread.ManagedThreadId);
            }

            LogUtilServer.All.InfoFormat("<Service : {0}> start end. new thread total count = {1}", GetServiceType(), this.m_threadList.Count);
            return true;
        }

        /// <summary>
        /// Stop does not wait for the threads; they notice the cleared flag only after finishing
        /// their current sleep and pass.
        /// </summary>
        public void Stop()
        {
            m_isRunning = false;
            LogUtilServer.All.InfoFormat("<Service : {0}> stop begin", GetServiceType());

            try
            {
                OnStop();
            }
            catch (Exception ex)
            {
                LogUtilServer.All.Error("[ XService Exception ] " + ex.Message, ex);
            }

            LogUtilServer.All.InfoFormat("<Service : {0}> stop end", GetServiceType());
        }

        public void LoopRun(object o)
        {
            while (IsRunning())
            {
                // Example: SleepTime 10 with a step count of 100 makes each pass sleep 10 ms, then
                // call OnRun 100 times. A sleep of 0 only yields the rest of the time slice.
                Thread.Sleep(this.SleepTime);

                // An exception ends the rest of the current pass and is logged; the loop then
                // carries on with the next pass.
                try
                {
                    int steppingCount = OnDynamicCalculateStepCount();

                    for (int i = 0; i < steppingCount; i++)
                    {
                        OnRun(); ///< 具体服务的主体内容由子类实现此方法，以实现最终的统一调用接口
                    }
                }
                catch (Exception ex)
                {
                    LogUtilServer.All.Error("[ XService Exception ] " + ex.Message, ex);
                }
            }

            bool removed;
            lock (m_threadList)
            {
                removed = m_threadList.Remove(Thread.CurrentThread);
            }
            if (removed)
            {
                LogUtilServer.All.InfoFormat("<Service : {0}> remove ThreadId = [{1}] ", GetServiceType(), Thread.CurrentThread.ManagedThreadId);
            }
            else
            {
                LogUtilServer.All.ErrorFormat("<Service : {0}> remove ThreadId = [{1}] failed.", GetServiceType(), Thread.CurrentThread.ManagedThreadId);
            }

            LogUtilServer.All.InfoFormat("<Service : {0}> Thread Loop exit", GetServiceType());
        }

        public void SetSleepTime(int sleepTime)
        {
            m_sleepTime = sleepTime;
        }

        public void SetSteppingCount(int steppingCount)
        {
            m_steppingCount = steppingCount;
        }

        public List<int> GetThreadIds()
        {
            List<int> threadIds = new List<int>();
            lock (m_threadList)
            {
                foreach( Thread thread in m_threadList )
                {
                    threadIds.Add(thread.ManagedThreadId);
                }
            }

            return threadIds;
        }
    }
}
