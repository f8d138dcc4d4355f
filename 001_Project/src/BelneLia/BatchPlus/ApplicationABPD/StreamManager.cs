/*
 * Keeps one in-memory list of stream information per step database and step ID, and answers name
 * queries and edits against it. A static pool hands out shared instances and reloads one lazily
 * after StepDatabaseUpdated has flagged it. The DataOperation overload also binds a current
 * operation. AddStream needs that binding, and the usage queries use it to tell the current
 * operation from the others. Add, rename and delete act on the in-memory list, which Reload
 * replaces wholesale from the database.
 */
using System;
using System.Collections.Generic;
using System.Text;

using BelneLia.BatchPlus.Types;
using BelneLia.BatchPlus.Operations.Configuration;
using BelneLia.BatchPlus.Utility;

namespace BelneLia.BatchPlus.ApplicationABPD
{
    public class StreamManager
    {
        /// <summary>
        /// Private, so instances come only through the pool; the list is loaded at once, so abpdnl
        /// must already hold a valid database path.
        /// </summary>
        private StreamManager(ABPDProjectNamesLocations abpdnl, long stepID)
        {
            this.abpdnl = abpdnl;
            this.stepID = stepID;
            dataManager = StreamDataManager.GetStreamDataManagerSingleton();
            Reload();
        }

        /// <summary>
        /// Returns null when abpdnl is null or the step database file is missing; otherwise
        /// repeated calls with the same path and step get the same instance, reloaded first only if
        /// flagged.
        /// </summary>
        public static StreamManager GetStreamManager(ABPDProjectNamesLocations abpdnl, long stepID)
        {
            if (abpdnl == null || !System.IO.File.Exists(abpdnl.FullPathStepDatabase))
                return null;

            string k = abpdnl.FullPathStepDatabase + ";" + stepID; // One stream manager per step
            if (!streamManagerPool.ContainsKey(k))
            {
                streamManagerPool.Add(k, new StreamManager(abpdnl, stepID));
            }

            StreamManager streamManager = streamManagerPool[k];

            if (streamManager.requestReload) // Reload happening only when necessary 
                streamManager.Reload();

            return streamManager;
        }

        /// <summary>
        /// Binds dop to the shared pooled instance, so a later call for another operation on the
        /// same step replaces the binding for every holder of this manager.
        /// </summary>
        public static StreamManager GetStreamManager(DataOperation dop)
        {
            if (dop == null || !System.IO.File.Exists(dop.ABPDProjectNamesLocations.FullPathStepDatabase))
                return null;

            StreamManager sm = GetStreamManager(dop.ABPDProjectNamesLocations, dop.StepID);
            sm.dop = dop;
            sm.currentOperationInstanceID = dop.OperationsInstanceID;
            return sm;

        }

        /// <summary>
        /// Only flags the pooled instance; the reload happens on the next GetStreamManager call for
        /// that key, and unpooled keys are ignored.
        /// </summary>
        public static void StepDatabaseUpdated(ABPDProjectNamesLocations abpdnl, long lStepID)
        {
            if (abpdnl == null || String.IsNullOrEmpty(abpdnl.FullPathStepDatabase))
                return;

            string k = abpdnl.FullPathStepDatabase + ";" + lStepID; // One stream manager per step
            if (streamManagerPool.ContainsKey(k))
            {
                streamManagerPool[k].requestReload = true;
            }
        }


        public bool Exists(string sStreamName)
        {
            // Case-insensitive match against any entry, including Stream-type usage entries.
            return FindStreamInformatin(sStreamName, true) != null;
        }
        /// <summary>
        /// Counts a name as taken only by defining (non-Stream) entries other than the field given
        /// by the operation, ingoreKey's group type and the derived group index; ingoreKey is
        /// dereferenced before GetGroupIndex, so it must be non-null.
        /// </summary>
        public bool Exists(string sStreamName, int operationInstanceID, int rowIndex, Key ingoreKey)
        {
            foreach (StreamInformation si in allStreamInformationList)
            {
                if (si.FieldTypeID != DefinitionValueType.Stream && 
                    string.Compare(si.Name, sStreamName, true) == 0 &&
                    !si.IsTheSameField(operationInstanceID, ingoreKey.GroupTypeID, GetGroupIndex(ingoreKey, rowIndex)))
                    return true;
            }
            return false;
        }


        // Add a stream.
        // return:
        //    True: add ok.
        //    False: no added, because the stream existed.
        public bool AddStream(string stream)
        {
            bool bAdded = false;
            // Needs a bound operation; the new entry is recorded as an APStreamTrigger owned by
            // it.
            if (dop != null && !Exists(stream))
            {
                StreamInformation si = new StreamInformation(dop.OperationsInstanceID, dop.Name, null, 0, null, DefinitionValueType.APStreamTrigger, stream);
                allStreamInformationList.Add(si);
                bAdded = true;
                StreamUpdatedNotify();
            }

            return bAdded;
        }



        // Rename a stream
        // return:
        //    True: rename ok.
        //    False: parameters error, such as the stream didn't exist, or new stream existed, ...
        public bool RenameStream(string fromName, string toName)
        {
            bool ret = true;
            // This lookup is case-sensitive, while the clash check on toName below ignores case.
            StreamInformation streamInformation = FindStreamInformatin(fromName, false);
            if (streamInformation == null || String.IsNullOrEmpty(fromName) || String.IsNullOrEmpty(toName))
                return false;
            // A case-only rename such as "feed" to "Feed" skips the clash check, since Exists
            // would otherwise find the stream itself.
            if (String.Compare(fromName, toName, true) != 0 && Exists(toName))
                return false;

            // In the unmanaged environment the rename goes there first; ret stays false unless
            // both calls succeed, and on failure the error is reported and the local name is kept.
            if (ABPDUnmanagedInterface.ABPDUnmanagedAccessManager.IsUnmanagedRuntimeEnvironment &&
                            ABPDUnmanagedInterface.ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack != null)
            {
                ret = false;
                try
                {
                    ABPDUnmanagedInterface.ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.ChangeStreamNames(stepID, fromName, toName);
                    ABPDUnmanagedInterface.ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.NotifyProjectChange();
                    ret = true;
                }
                catch (Exception e)
                {
                    ret = false;
                    ErrorReporter.ErrorReporter.ReportError(ResourceKey.GetString("Database"), ErrorReporter.ErrorLevel.Medium, e.ToString(), true, false, true);
                }
            }

            if (ret && streamInformation != null)
            {
                // Only the first exact match is renamed; other entries carrying the old name keep
                // it.
                streamInformation.Name = toName;
                StreamUpdatedNotify();
            }

            return ret;
        }

        /// <summary>
        /// Checks the bound operation's own values first, then Stream-type entries of other
        /// operations; the out value is the owning operation instance, or null when unused or the
        /// name is empty.
        /// </summary>
        public bool IsStreamUsed(string streamName, out long? operationInstanceID)
        {
            operationInstanceID = null;

            if (!String.IsNullOrEmpty(streamName))
            {
                if (IsStreamUsedInCurrentOperation(streamName))
                {
                    operationInstanceID = currentOperationInstanceID;
                    return true;
                }
                foreach (StreamInformation si in allStreamInformationList)
                {
                    if (si.OperationInstanceID != currentOperationInstanceID && si.FieldTypeID == DefinitionValueType.Stream && string.Compare(streamName, si.Name, true) == 0)
                    {
                        operationInstanceID = si.OperationInstanceID;
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsStreamDefinedInOtherOperation(string streamName)
        {
            if (!String.IsNullOrEmpty(streamName))
            {
                foreach (StreamInformation si in allStreamInformationList)
                {
                    // Defining kinds are APStreamTrigger, StreamInput and StreamOutput; with no
                    // operation bound the ID is null, so every entry is compared.
                    if (si.OperationInstanceID != currentOperationInstanceID &&
                        (si.FieldTypeID == DefinitionValueType.APStreamTrigger || si.FieldTypeID == DefinitionValueType.StreamInput || si.FieldTypeID == DefinitionValueType.StreamOutput))
                    {
                        if (String.Compare(streamName, si.Name, true) == 0)
                            return true;
                    }
                }
            }
            return false;
        }

        // Delete a stream
        // return:
        //    True: Delete ok.
        //    False: Delete error, because the stream didn't exist.
        public bool DeleteStream(string streamName)
        {
            // Removes only the first exact, case-sensitive match.
            bool ret = false;
            StreamInformation streamInformation = FindStreamInformatin(streamName, false);
            if (streamInformation != null)
            {
                ret = allStreamInformationList.Remove(streamInformation);
            }
            return ret;
        }

        /// <summary>
        /// Maps each trigger stream of the given operation to the Label plus OperationName of other
        /// operations' Stream entries with the same case-sensitive name, e.g. trigger "A" used by
        /// an entry labelled "L" in "Mix" gives "A" to ["LMix"].
        /// </summary>
        public Dictionary<string, List<string>> StreamUsedInOtherOperation(long currentOperationInstanceID)
        {
            List<StreamInformation> currentOperationStreamList = new List<StreamInformation>();
            foreach (StreamInformation si in allStreamInformationList)
            {
                if (si.FieldTypeID == DefinitionValueType.APStreamTrigger && si.OperationInstanceID == currentOperationInstanceID)
                    currentOperationStreamList.Add(si);
            }

            Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
            foreach (StreamInformation s1 in currentOperationStreamList)
            {
                foreach (StreamInformation s2 in allStreamInformationList)
                {
                    if (s2.OperationInstanceID != currentOperationInstanceID &&
                        s2.FieldTypeID == DefinitionValueType.Stream && 
                        String.Compare(s1.Name, s2.Name, false) == 0)
                    {
                        if (!dic.ContainsKey(s1.Name))
                        {
                            dic.Add(s1.Name, new List<string>());
                        }
                        dic[s1.Name].Add(s2.Label + s2.OperationName);
                    }
                }
            }
            foreach (List<string> list in dic.Values)
            {
                list.Sort(SortHelper.Compare);
            }
            return dic;
        }


        /// <summary>
        /// Shared by all callers and keyed by path, ";" and step ID; entries are never removed.
        /// </summary>
        static Dictionary<string, StreamManager> streamManagerPool = new Dictionary<string, StreamManager>();

        private ABPDProjectNamesLocations abpdnl;
        private long stepID = -1;
        private List<StreamInformation> allStreamInformationList = new List<StreamInformation>();
        private DataOperation dop;
        /// <summary>
        /// Null until the DataOperation overload binds an operation.
        /// </summary>
        private long? currentOperationInstanceID;
        private StreamDataManager dataManager;
        /// <summary>
        /// Set by StepDatabaseUpdated and cleared at the end of Reload.
        /// </summary>
        private bool requestReload;

        /// <summary>
        /// The data manager is a shared singleton, so its path is set right before each load; a
        /// null result leaves the list empty.
        /// </summary>
        public void Reload()
        {
            allStreamInformationList.Clear();
            dataManager.SetDatabasePath(abpdnl.FullPathStepDatabase);
            List<StreamInformation> loadSIL = dataManager.LoadStreamInfromationList();
            
            if (loadSIL != null)
                allStreamInformationList = loadSIL;


            StreamUpdatedNotify();

            requestReload = false;
        }

        /// <summary>
        /// Distinct names of defining entries, sorted; the duplicate check is case-sensitive, so
        /// "Feed" and "feed" both appear.
        /// </summary>
        public List<string> StreamNames
        {
            get
            {
                List<string> streamList = new List<string>();
                foreach (StreamInformation si in allStreamInformationList)
                {
                    if (!String.IsNullOrEmpty(si.Name) && si.FieldTypeID != DefinitionValueType.Stream && !streamList.Contains(si.Name))
                    {
                        streamList.Add(si.Name);
                    }
                }
                streamList.Sort(SortHelper.Compare);
                return streamList;
            }
        }

        /// <summary>
        /// Returns the first match in list order; with ignoreCase false, "feed" does not match
        /// "Feed".
        /// </summary>
        private StreamInformation FindStreamInformatin(string streamName, bool ignoreCase)
        {
            if (String.IsNullOrEmpty(streamName))
                return null;

            foreach (StreamInformation si in allStreamInformationList)
            {
                if (String.Compare(si.Name, streamName, ignoreCase) == 0)
                    return si;
            }
            return null;
        }

        private bool IsStreamUsedInCurrentOperation(string streamName)
        {
            bool ret = false;
            if (dop != null)
            {
                DataElement de = null;
                ret = dop.HasStringValue(streamName, DefinitionValueType.Stream, ref de);
            }
            return ret;
        }

        /// <summary>
        /// Non-Transfer keys use their own group index; for Transfer keys rows 0, 1 and 2 map to
        /// the from, to and transfer stream groups, and any other row maps to 0.
        /// </summary>
        private int GetGroupIndex(Key key, int rowIndex)
        {
            if (key == null)
                return 0;

            if (key.OperationTypeID != OperationType.Transfer)
                return key.GroupIndex;

            switch (rowIndex)
            {
                case 0:
                    return TransferOperation_RowGroupIndex.FromStream;
                case 1:
                    return TransferOperation_RowGroupIndex.ToStream;
                case 2:
                    return TransferOperation_RowGroupIndex.TransferStream;
                default:
                    return 0;
            }

        }

        private void StreamUpdatedNotify()
        {

        }


    }
}
