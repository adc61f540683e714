/*
 * Measures named code sections by wall-clock time. ProfermanceManager keeps a list of Probe
 * objects looked up by exact name. StartProbe creates a probe on first use, while StopProbe and
 * TotalElapsed throw if the name was never started. Each Probe owns a Stopwatch and appends one
 * numbered Result for every completed start-stop pair.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace CommonDll.CommonUtils.Profermance
{
    public class ProfermanceManager
    {
        private List<Probe> m_probes = new List<Probe>();

        public void StartProbe(string probeName)
        {
            Probe probe = GetProbe(probeName, true);
            probe.Start();
        }

        public void StopProbe(string probeName)
        {
            Probe probe = GetProbe(probeName);
            probe.Stop();
        }

        public long TotalElapsed(string probeName)
        {
            Probe probe = GetProbe(probeName);
            return probe.TotalElapsed(probeName);
        }

        public bool HasProbe(string probeName)
        {
            Probe probe = m_probes.Find(p => p.ProbeName.Equals(probeName));
            if ( probe == null )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Linear search by name, so cost grows with the number of probes; autoNew decides between
        /// creating an initialised probe and throwing.
        /// </summary>
        private Probe GetProbe(string probeName, bool autoNew = false)
        {
            Probe probe = m_probes.Find(p => p.ProbeName.Equals(probeName));
            if (probe == null)
            {
                if ( autoNew )
                {
                    probe = new Probe();
                    probe.Init(probeName);
                    m_probes.Add(probe);
                }
                else
                {
                    throw new Exception("GetProbe() error. probeName didn't exist. probeName = " + probeName);
                }
            }

            return probe;
        }

        /// <summary>
        /// Builds the text by repeated concatenation, with one tab-indented line per probe.
        /// </summary>
        public override string ToString()
        {
            string str = "[ ProbeCount = " + m_probes.Count + "\n";

            foreach (Probe probe in m_probes)
            {
                str += "\t" + probe + "\n";
            }
            str += " ]";

            return str;
        }

    }

    public class Probe
    {
        public class Result
        {
            public int SerialNubmer { get; set; }
            public long ElapsedMilliseconds { get; set; }

            public override string ToString()
            {
                return "[ SerialNubmer = " + SerialNubmer + " ElapsedMilliseconds = " + ElapsedMilliseconds + " ]";
            }
        }


        private string m_probeName;

        private Stopwatch m_stopWatch;

        private int m_counter = 1;
        private List<Result> m_probeResults = new List<Result>();

        public string ProbeName { get { return m_probeName; } }
        public List<Result> ProbeResults { get { return m_probeResults; } }

        public void Init(string probeName)
        {
            m_probeName = probeName;
            m_stopWatch = new Stopwatch();
        }

        /// <summary>
        /// Starting a running probe throws rather than restarting it, so each Stop pairs with
        /// exactly one Start. Reset clears the previous interval, so every Result is a single
        /// interval, not a running total.
        /// </summary>
        public void Start()
        {
            if (m_stopWatch.IsRunning)
            {
                throw new Exception("StopWatch has running, can't start again. " + this.ToString());
            }

            m_stopWatch.Reset();
            m_stopWatch.Start();
        }

        public void Stop()
        {
            // Stopping an idle probe silently does nothing and records nothing.
            if (!m_stopWatch.IsRunning)
            {
                return;
            }

            m_stopWatch.Stop();

            Record();
        }

        private void Record()
        {
            // Serial numbers start at 1 and rise with each recorded stop. ElapsedMilliseconds
            // truncates, so a 0.9 ms interval records as 0.
            Result result = new Result
            {
                SerialNubmer = m_counter++,
                ElapsedMilliseconds = m_stopWatch.ElapsedMilliseconds
            };


            m_probeResults.Add(result);
        }

        /// <summary>
        /// Sums every recorded interval. For example, stopping a probe after 30 ms and again after
        /// 20 ms gives Results #1 = 30 and #2 = 20, and a total of 50.
        /// </summary>
        public long TotalElapsed(string probeName)
        {
            long time = 0;

            foreach (Result result in m_probeResults)
            {
                time += result.ElapsedMilliseconds;
            }

            return time;
        }

        public override string ToString()
        {
            string str = "[ ProbeName = " + ProbeName;
            foreach (Result result in m_probeResults)
            {
                str += result.ToString();
            }
            str += " ]";

            return str;
        }
    }
}
