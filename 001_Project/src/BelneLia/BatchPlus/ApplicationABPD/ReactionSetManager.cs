/*
 * Keeps one cached manager per material database path. Each manager holds the reaction data sets
 * loaded from that database and ties their reactions to pure components from the project's
 * material manager. Loads go through a shared data-manager singleton whose path is reset before
 * each database call, and then every cached reaction is re-linked to its components. Inserts,
 * updates and deletes write to the database and apply the same change to the cache. New IDs are
 * random hash IDs checked against the cached sets. A few calls reach an unmanaged host, but only
 * when that environment is active.
 */
using System;
using System.Collections.Generic;
using AC = BelneLia.BatchPlus.ApplicationConfiguration;
using APV = BelneLia.BatchPlus.ApplicationValidator;
using BelneLia.BatchPlus.Operations.Configuration;
using BelneLia.BatchPlus.SharedTypes;
using BelneLia.BatchPlus.Types;
using ABPDUnmanagedInterface;
using BelneLia.BatchPlus.ErrorReporter;

namespace BelneLia.BatchPlus.ApplicationABPD
{
	public class ReactionSetManager
	{
		/// <summary>
		/// Upper limit on the number of random draws GetUniqueID makes before it gives up.
		/// </summary>
		private int MAX_COUNT = 1000;
	
		public enum IDType
		{
			ReactionDataSetID,
			ReactionID,
			ReactElementID,
		}

		private bool bAllReactionDataSetLoaded;
		private Dictionary<Int64, ReactionDataSet> reactionSetDictionary;
		private ReactionSetDataManager dataManager;
		private MaterialManager materialManager;
		string databasePath;
		/// <summary>
		/// Static pool keyed by material path, so every project with the same path gets the same
		/// manager and the same cache.
		/// </summary>
		private static Dictionary<string, ReactionSetManager> reactionSetManagerPool;
		/// <summary>
		/// Scratch map reused by RefreshPurecomponent(Reaction), which clears it at the start of
		/// each call.
		/// </summary>
		private Dictionary<Int64, PureComponent> componentDictionary;

		private ReactionSetManager(string fileFullPath, MaterialManager materialManagerArg)
		{
			databasePath = fileFullPath;
			reactionSetDictionary = new Dictionary<Int64, ReactionDataSet>();
			dataManager = ReactionSetDataManager.GetReactionSetDataManagerSingleton();
			dataManager.SetDatabasePath(fileFullPath);
			materialManager = materialManagerArg;

			componentDictionary = new Dictionary<long, PureComponent>();
		}

		//Note:: Always remember to clear pool when relase
		static ReactionSetManager()
		{
			reactionSetManagerPool = new Dictionary<string, ReactionSetManager>();
		}

		/// <summary>
		/// Returns the pooled manager for the project's material path and creates it on the first
		/// request. A later project with the same path gets that first manager, including the
		/// MaterialManager it was built with.
		/// </summary>
		public static ReactionSetManager GetReactionSetManager(Project project)
		{
			string path = project.Locations.FullPathMaterial;
			if (!reactionSetManagerPool.ContainsKey(path))
			{
				ReactionSetManager manager = new ReactionSetManager(path,
					project.MaterialManager
					);
				reactionSetManagerPool.Add(path, manager);
			}
			return reactionSetManagerPool[path];
		}

		public Dictionary<Int64, ReactionDataSet> AllReactionDataSet
		{
			get
			{
				// The first read loads every set from the database without reloading all
				// materials. Later reads return the cache as it is.
				if (!bAllReactionDataSetLoaded)
				{
					ReLoadAllReactionDataSet(false);
				}
				return reactionSetDictionary;
			}
		}

		public void ReLoadAllReactionDataSet(bool bRefreshPureComponent)
		{
			// The data manager is a singleton shared by every pooled manager, so its path is reset
			// to this manager's database before each call.
			dataManager.SetDatabasePath(databasePath);
			// Replaces the whole cache, so sets held only in memory are dropped.
			reactionSetDictionary = dataManager.LoadAllReactionDataSet();
			if (bRefreshPureComponent)
			{
				// With true, all materials are reloaded before pure components are loaded, so
				// reactions are re-linked against fresh material data.
				materialManager.LoadAllMaterial();
			} 
			materialManager.LoadPureComponents();
			RefreshComponentForAllReactionDataSet();
			bAllReactionDataSetLoaded = true;			
		}

		public void LoadReactionDataSet(params Int64[] reactionDataSetIDArray)
		{
			if (null == reactionDataSetIDArray || reactionDataSetIDArray.Length == 0)
			{
				return;
			}
			
			dataManager.SetDatabasePath(databasePath);
			ReactionDataSet[] dataSetArray = dataManager.LoadReactionDataSet(reactionDataSetIDArray);
			
			// Every requested ID is removed first, so an ID the database no longer returns leaves
			// the cache instead of keeping an old set.
			foreach (Int64 id in reactionDataSetIDArray)
			{
				reactionSetDictionary.Remove(id);
			}

			if (null != dataSetArray && dataSetArray.Length != 0)
			{
				foreach (ReactionDataSet dataSet in dataSetArray)
				{
					// Uses Add rather than the indexer, so a data set ID returned twice by the
					// load throws here.
					reactionSetDictionary.Add(dataSet.ID, dataSet);
				}
			}

			// Re-links components for every cached set, not only for the sets just loaded.
			RefreshComponentForAllReactionDataSet();
		}

		public void DeleteReactionDataSet(params ReactionDataSet[] reactionDataSetArray)
		{
			// Material data is written first, even when the array is null.
			materialManager.UpdateDBData();
			if (null != reactionDataSetArray)
			{
				dataManager.SetDatabasePath(databasePath);
				dataManager.DeleteReactionDataSet(reactionDataSetArray);
				foreach (ReactionDataSet dataSet in reactionDataSetArray)
				{
					reactionSetDictionary.Remove(dataSet.ID);
				}
			}
		}

		public void UpdateReactionDataSet(params ReactionDataSet[] reactionDataSetArray)
		{
			materialManager.UpdateDBData();
			if (null != reactionDataSetArray)
			{
				// Clears redundant data on the caller's own objects before they are written and
				// cached.
				ClearUselessData(reactionDataSetArray);
				dataManager.SetDatabasePath(databasePath);
				dataManager.UpdateReactionDataSet(reactionDataSetArray);
				foreach (ReactionDataSet dataSet in reactionDataSetArray)
				{
					reactionSetDictionary[dataSet.ID] = dataSet;
				}
			}
		}

		public void InsertReactionDataSet(params ReactionDataSet[] reactionDataSetArray)
		{
			materialManager.UpdateDBData();
			if (null != reactionDataSetArray)
			{
				ClearUselessData(reactionDataSetArray);
				dataManager.SetDatabasePath(databasePath);
				dataManager.InsertReactionDataSet(reactionDataSetArray);
				foreach (ReactionDataSet dataSet in reactionDataSetArray)
				{
					// The indexer is used, so inserting an ID that is already cached overwrites
					// that entry instead of throwing.
					reactionSetDictionary[dataSet.ID] = dataSet;
				}
			}
		}

		/// <summary>
		/// Sums atom counts times coefficient per atom symbol over the given elements. Elements
		/// with a coefficient of zero or less, or with no component, are skipped. For each element
		/// it reads property pairs (i, i+10) for i from 38 to 46: 38 pairs with 48, and 46 pairs
		/// with 56. The first value is looked up as an atom symbol ID and the second gives the
		/// count. Example: coefficients 2 and 1, each with count 6 for the same symbol, give 2*6 +
		/// 1*6 = 18.
		/// </summary>
		public AtomicInformation GetAtomicInformation(ICollection<ReactElement> reactElementList)
		{
			AtomicInformation info = new AtomicInformation();

			foreach (ReactElement r in reactElementList)
			{
				if (r.Coefficient <= 0.0 || null == r.Component)
				{
					continue;
				}
				bool bThisHaveAtom = false;
				for (int i = 38; i <= 46; ++i)
				{
					MaterialProperty MProperty1 = r.Component.GetProperty((Int64)i);
					int j = 9 + i + 1;
					MaterialProperty MProperty2 = r.Component.GetProperty((Int64)j);
					if (MProperty1 == null || MProperty2 == null)
					{
						continue;
					}
					Double atomCount = Convert.ToDouble(MProperty2.Value) * r.Coefficient;
					int id = Convert.ToInt32(MProperty1.Value);
					string atomSymbol = materialManager.GetAtomSymbol(id);
					if (string.IsNullOrEmpty(atomSymbol))
					{
						continue;
					}
					if (false == info.AtomDictionary.ContainsKey(atomSymbol))
					{
						info.AtomDictionary.Add(atomSymbol, atomCount);
					}
					else
					{
						info.AtomDictionary[atomSymbol] += atomCount;
					}

					bThisHaveAtom = true;					
				}
				// HasAtom is ANDed with whether this element gave any usable pair, so any counted
				// element without one makes it false.
				info.HasAtom &= bThisHaveAtom;
			}
			return info;
		}

		public Reaction AddNewReaction(ReactionDataSet dataSet)
		{
			Reaction result = null;
			long newID;
			// Returns null and leaves the data set unchanged when no unique reaction ID is found.
			if (GetUniqueID(out newID, IDType.ReactionID))
			{
				result = new Reaction(newID, dataSet.ID);
				dataSet.Reactions.Add(newID, result);
			}
			return result;
		}
		
		/// <summary>
		/// Draws random hash IDs until one is unused in the cached sets for the given kind, trying
		/// at most MAX_COUNT (1000) times. On false, newID still holds the last duplicated draw.
		/// Only the cache is searched. An enum value not listed in the switch leaves bDuplicated
		/// false, so the first draw is accepted.
		/// </summary>
		public bool GetUniqueID(out long newID, IDType IDType)
		{
			int count = 0;
			bool bDuplicated = false;
			do
			{
				newID = UniqueID.GetUniqueHashID();
				switch (IDType)
				{
				case IDType.ReactionDataSetID:
					bDuplicated = IsReactionDataSetIDDuplicated(newID);
					break;
				case IDType.ReactionID:
					bDuplicated = IsReactionIDDuplicated(newID);
					break;
				case IDType.ReactElementID:
					bDuplicated = IsCoefficientIDDuplicated(newID);
					break;
				}
				++count;
			} while (bDuplicated && (count < MAX_COUNT));

			return !bDuplicated;
		}

		/// <summary>
		/// Gives the data set new IDs, and through the private overload gives new IDs to each
		/// reaction and its elements. The set's ID changes before any reaction is touched. A
		/// failure partway stops the loop and returns false without undoing IDs already changed.
		/// </summary>
		public bool RegenerateAllIDForReactionDataSet(ReactionDataSet dataSet)
		{
			if (null == dataSet)
			{
				return false;
			}

			bool bSuccess = true;
			long newID = -1;
			List<long> reactionIDList = new List<long>();
			// get new ID
			if (GetUniqueID(out newID, IDType.ReactionDataSetID))
			{
				dataSet.ID = newID;
				// Keys are copied first, so the loop does not enumerate Reactions while
				// UpdateReactionID is called on it.
				reactionIDList.AddRange(dataSet.Reactions.Keys);
				foreach (long reactionID in reactionIDList)
				{
					Reaction r = null;
					if (dataSet.Reactions.TryGetValue(reactionID, out r))
					{
						if (RegenerateAllIDForReaction(r, out newID))
						{
							// Points the reaction back at the set's new ID before it is re-keyed
							// under its new reaction ID.
							r.ReactionDataSetID = dataSet.ID;
							dataSet.UpdateReactionID(reactionID, newID);
						}
						else
						{
							bSuccess = false;
							break;
						}
					}
				}
			}
			else
			{
				bSuccess = false;
			}
			return bSuccess;
		}

		public bool RegenerateAllIDForReaction(Reaction reaction)
		{
			long newID = -1;			
			return RegenerateAllIDForReaction(reaction, out newID);
		}

		/// <summary>
		/// Assigns a new reaction ID, then a new ID to every reactant and product key. On any
		/// failure it returns false, and IDs already replaced stay replaced.
		/// </summary>
		private bool RegenerateAllIDForReaction(Reaction reaction, out long newReactionID)
		{
			newReactionID = -1;
			if (null == reaction)
			{
				return false;
			}
			bool bSuccess = true;
			if (GetUniqueID(out newReactionID, IDType.ReactionID))
			{
				reaction.ReactionID = newReactionID;
				// all reactant ID and product ID
				List<long> elementID = new List<long>();
				// Reactant and product keys are gathered into one list before renumbering, so
				// UpdateReactElementID is never called on a dictionary being enumerated.
				elementID.AddRange(reaction.Reactants.Keys);
				elementID.AddRange(reaction.Products.Keys);
				foreach (long id in elementID)
				{
					long newElementID = -1;
					if (GetUniqueID(out newElementID, IDType.ReactElementID))
					{
						reaction.UpdateReactElementID(id, newElementID);
					}
					else
					{
						bSuccess = false;
						break;
					}
				}
			}
			else
			{
				bSuccess = false;
			}
			return bSuccess;
		}

		/// <summary>
		/// Checks the name case-insensitively against the cached sets only; it reads the field, so
		/// no lazy load happens. exceptItem is matched by ID, so an item keeping its own name does
		/// not count as a clash.
		/// </summary>
		public bool IsReactionDataSetNamDuplicated(string name, ReactionDataSet exceptItem)
		{
			bool bDuplicated = false;
			foreach (KeyValuePair<Int64, ReactionDataSet> dataSet in reactionSetDictionary)
			{
				ReactionDataSet newDataSet = dataSet.Value;
				if (null != exceptItem && newDataSet.ID == exceptItem.ID)
				{
					continue;
				}
				if (String.Compare(name, newDataSet.Name, true) == 0)
				{
					bDuplicated = true;
					break;
				}
			}
			return bDuplicated;
		}

		public void RefreshPurecomponent(ReactionDataSet dataSet)
		{
			if (null == dataSet)
			{
				return;
			}
			foreach (KeyValuePair<long, Reaction> reaction in dataSet.Reactions)
			{
				RefreshPurecomponent(reaction.Value);
			}
		}

		/// <summary>
		/// Looks up each of the reaction's pure component IDs in the material manager. IDs missing
		/// from Materials, or whose material is not a PureComponent, are left out. An empty ID list
		/// returns before SetPureComponent is called.
		/// </summary>
		public void RefreshPurecomponent(Reaction reaction)
		{
			if (null == reaction)
			{
				return;
			}
			componentDictionary.Clear();
			long[] ids = reaction.GetPureComponentIDArray();
			if (null == ids || ids.Length == 0)
			{
				return;
			}
			foreach (long id in ids)
			{
				PureComponent m = null;
				if (materialManager.Materials.ContainsKey(id))
				{
					m = materialManager.Materials[id] as PureComponent;
				}
				if (null != m)
				{
					componentDictionary.Add(id, m);
				}
			}
			reaction.SetPureComponent(componentDictionary);
		}

		private void RefreshComponentForAllReactionDataSet()
		{
			foreach (KeyValuePair<Int64, ReactionDataSet> dataSet in reactionSetDictionary)
			{
				RefreshPurecomponent(dataSet.Value);
			}
		}

		private bool IsReactionDataSetIDDuplicated(long reactionDataSetID)
		{
			return reactionSetDictionary.ContainsKey(reactionDataSetID);
		}

		private bool IsReactionIDDuplicated(long reactionID)
		{
			bool bDuplicated = false;
			foreach (KeyValuePair<Int64, ReactionDataSet> dataSet in reactionSetDictionary)
			{
				if (dataSet.Value.Reactions.ContainsKey(reactionID))
				{
					bDuplicated = true;
					break;
				}
			}
			return bDuplicated;
		}
		
		/// <summary>
		/// Scans the reactants and products of every cached reaction. The second break stops the
		/// outer data-set loop once a match is found.
		/// </summary>
		private bool IsCoefficientIDDuplicated(long coefficientID)
		{
			bool bDuplicated = false;

			foreach (KeyValuePair<Int64, ReactionDataSet> dataSet in reactionSetDictionary)
			{
				foreach (KeyValuePair<long, Reaction> mReaction in dataSet.Value.Reactions)
				{
					Reaction r = mReaction.Value;
					if (r.Reactants.ContainsKey(coefficientID) || r.Products.ContainsKey(coefficientID))
					{
						bDuplicated = true;
						break;
					}			    
				}
				if (bDuplicated)
				{
					break;
				}
			}
			return bDuplicated;
		}

		private void ClearUselessData(params ReactionDataSet[] reactionDataSetArray)
		{
			if (null != reactionDataSetArray)
			{
				foreach (ReactionDataSet dataSet in reactionDataSetArray)
				{
					dataSet.ClearRedundantData();
				}
			}
		}

		#region Unmanaged Supporting
		public bool ReactionDataSetInProject(long ID, string name, out string message)
		{
			message = string.Empty;
			// Outside the unmanaged environment this returns false with an empty message.
			if (!ABPDUnmanagedAccessManager.IsUnmanagedRuntimeEnvironment)
			{
				return false;
			}
			return ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.ReactionDataSetInProject(ID, name, ref message);
		}

		public bool ReactionModifiedInProject(params long[] reactionDataSetIDArray)
		{
			// Returns true when the environment is not unmanaged or the array is null. The &&
			// short-circuits, so no further callbacks are made after the first false.
			bool result = true;
			if (ABPDUnmanagedAccessManager.IsUnmanagedRuntimeEnvironment &&
				null != reactionDataSetIDArray)
			{
				foreach (long id in reactionDataSetIDArray)
				{
					result = result && ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.ReactionModifiedInProject(id);
				}
			}
			return result;
		}

		public bool RenameReactionDataSetInProject(long ID, string name)
		{
			bool bResult = true;
			// Outside the unmanaged environment a rename is reported as successful without any
			// callback.
			if (ABPDUnmanagedAccessManager.IsUnmanagedRuntimeEnvironment)
			{
				bResult = ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.NotifyRenameReactionDataSetInProject(ID, name);
			}			
			return bResult;
		}
		#endregion
	}
}
