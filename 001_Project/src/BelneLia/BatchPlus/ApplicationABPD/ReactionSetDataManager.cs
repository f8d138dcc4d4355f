/*
 * Reads and writes reaction data sets, with their reactions, stoichiometric coefficient rows and
 * adsorption rows, between object graphs and five tables reached through one shared OLE DB
 * connection. Each public method opens the connection, does its work and closes it in a finally
 * block. Caught OleDbExceptions are reported as fatal, and write methods also roll back the
 * current transaction. Loading reads the data set rows, then the reaction rows for them into a
 * reaction cache, then whole detail tables whose rows are attached to cached reactions, and
 * finally links reactions to their data sets. Writes build parameter arrays from the objects and
 * run delete and insert statements inside a transaction, and an update is a delete of the stored
 * copy followed by a fresh insert.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;

using BelneLia.BatchPlus.ApplicationABPD;
using BelneLia.BatchPlus.ErrorReporter;
using BelneLia.BatchPlus.Operations.Configuration;
using BelneLia.BatchPlus.Types;

namespace BelneLia.BatchPlus.ApplicationABPD
{
    /// <summary>
    /// ReactionSetDataManager is the manager that is used for managing the variables in one reaction sate. It
    /// provides the CRUD method for the reactiondataset.
    /// </summary>
    public class ReactionSetDataManager
    {
        /// <summary>
        /// Names of the five tables touched: data sets, reactions, per-component coefficient rows,
        /// adsorption concentration exponents and adsorption constant coefficients, used in every
        /// generated SELECT, DELETE and INSERT.
        /// </summary>
        private const string TableNameReactionDataSet = "ReactionDataSetTable";
        private const string TableNameReaction = "ReactionTable";
        private const string TableNameReactionCoeifficient = "ReactionCoefficientTable";
        private const string TableNameAdsorptionExponent = "RxnAdsorptionConcentrationExp";
        private const string TableNameAdsorptionCoeffient = "RxnAdsorptionConstantCoeff";

        /// <summary>
        /// Column names of the data set table; the same strings name the OLE DB parameters built
        /// for inserts and the ordinals read back on load, so one constant serves both the write
        /// and the read side of each column.
        /// </summary>
        private const string columnIDReactionDataSet = "ReactionDataSetID";
        private const string columnNameReactionDataSet = "ReactionDataSetName";
        private const string columnCommentReactionDataSet = "Comments";
        private const string columnTypeReactionDataSet = "ReactionType";

        /// <summary>
        /// Reaction table columns. ReactionDataSetID ties a reaction row to its data set, and the
        /// Term1 and Term2 columns hold the two driving force coefficient sets, A to D, stored
        /// directly on the reaction row.
        /// </summary>
        private const string columnIDRxn = "ReactionID";
        private const string columnToleRxn = "ReactionTolerance";
        private const string columnKeyComponentID = "KeyComponentID";
        private const string columnHeatOfRxn = "HeatOfReaction";
        private const string columnHeatOfReactionUOM = "HeatOfReactionUOM";
        private const string columnConversion = "Conversion";
        private const string columnSequenceNumber = "SequenceNumber";
        private const string columnPreExponentialConstant = "PreExponentialConstant";
        private const string columnTempExponent = "TemperatureExponent";
        private const string columnActivationEnergy = "ActivationEnergy";
        private const string columnActivationEnergyUOM = "ActivationEnergyUOM";
        private const string columnRefTemperature = "ReferenceTemperature";
        private const string columnRefTemperatureUOM = "ReferenceTemperatureUOM";
        private const string columnConcentrationBasis = "ConcentrationBasis";
        private const string columnDrivingForceCoeffATerm1 = "DrivingForceCoeffATerm1";
        private const string columnDrivingForceCoeffBTerm1 = "DrivingForceCoeffBTerm1";
        private const string columnDrivingForceCoeffCTerm1 = "DrivingForceCoeffCTerm1";
        private const string columnDrivingForceCoeffDTerm1 = "DrivingForceCoeffDTerm1";
        private const string columnDrivingForceCoeffATerm2 = "DrivingForceCoeffATerm2";
        private const string columnDrivingForceCoeffBTerm2 = "DrivingForceCoeffBTerm2";
        private const string columnDrivingForceCoeffCTerm2 = "DrivingForceCoeffCTerm2";
        private const string columnDrivingForceCoeffDTerm2 = "DrivingForceCoeffDTerm2";
        private const string columnAdsorptionPower = "AdsorptionPower";
        private const string columnNumberOfTerms = "NumberOfAdsorptionTerms";
        private const string columnRxnName = "ReactionName";
        private const string columnRxnComment = "ReactionComment";

        /// <summary>
        /// Coefficient table columns: one row per reactant or product, keyed by CoefficientID and
        /// tied to its reaction by ReactionID; the two exponent columns carry that component's
        /// exponents for term 1 and term 2. SequenceNumber is shared with the reaction table.
        /// </summary>
        private const string columnIDCoeifficient = "CoefficientID";
        private const string columnCoeifficient = "Coefficient";
        private const string columnCompID = "ComponentID";
        private const string columnPhase = "Phase";
        private const string columnKineticExp = "KineticExponent";
        private const string columnExponentTerm1 = "DrivingForceExponentTerm1";
        private const string columnExponentTerm2 = "DrivingForceExponentTerm2";

        /// <summary>
        /// Columns of the two adsorption tables, keyed by TermNumber together with either a
        /// coefficient ID (exponents) or a reaction ID (constant coefficients A to D).
        /// </summary>
        private const string columnTermNumber = "TermNumber";
        private const string columnExp = "Exponent";
        private const string columnCoefficientA = "CoefficientA";
        private const string columnCoefficientB = "CoefficientB";
        private const string columnCoefficientC = "CoefficientC";
        private const string columnCoefficientD = "CoefficientD";

        /// <summary>
        /// Phase spellings: a stored Liquid1 or Liquid2 is read as Liquid, and Liquid is written
        /// back as Liquid1, so objects see one liquid phase while the database keeps a numbered
        /// form.
        /// </summary>
        private const string PhaseLiquid = "Liquid";
        private const string PhaseLiquid1 = "Liquid1";
        private const string PhaseLiquid2 = "Liquid2";

        /// <summary>
        /// Lazily created single instance returned by GetReactionSetDataManagerSingleton; all
        /// callers share its connection and its reaction cache.
        /// </summary>
        private static ReactionSetDataManager singleton;

        /// <summary>
        /// One connection reused by every public method; each method opens it and closes it before
        /// returning, so it is closed between calls. Its connection string stays empty until
        /// SetDatabasePath runs, and Open fails without one.
        /// </summary>
        private OleDbConnection connection;

        /// <summary>
        /// Reactions from the latest load, keyed by ReactionID. GetReaction fills it, the detail
        /// readers look reactions up in it to attach coefficient and adsorption rows, and
        /// AddReactionToDataSet moves them into their data sets. It is cleared at the start of each
        /// load, so its contents belong to one load at a time.
        /// </summary>
        private Dictionary<long, Reaction> tempReactionDictioary;

        /// <summary>
        /// Private so that instances come only from the singleton accessor; the connection starts
        /// without a connection string.
        /// </summary>
        private ReactionSetDataManager()
        {
            connection = new OleDbConnection();
            tempReactionDictioary = new Dictionary<long, Reaction>();
        }

        /// <summary>
        /// Gets the ReactionSetDataManager singleton.
        /// </summary>
        public static ReactionSetDataManager GetReactionSetDataManagerSingleton()
        {
            // Created on the first call; later calls return the same instance.
            if (singleton == null)
            {
                singleton = new ReactionSetDataManager();
            }

            return singleton;
        }

        /// <summary>
        /// Sets the absolute database path in the datamanager for connection preparation. Call this method before loading,
        /// deleting, inserting or updating reaction data sets.
        /// </summary>
        /// <param name="path">The absolute path of the database.</param>
        public void SetDatabasePath(string path)
        {
            // The helper turns the file path into an OLE DB connection string that replaces the
            // one on the shared connection; ADO.NET allows this only while the connection is
            // closed, which holds between public calls.
            connection.ConnectionString = SQLCommandAdapter.GenerateConnectionString(path);
        }

        /// <summary>
        /// Loads all the variables set in a database. 
        /// </summary>
        /// <returns>Dictionary of all variables loaed from database.</returns>
        public Dictionary<long, ReactionDataSet> LoadAllReactionDataSet()
        {
            // On an OleDbException this comes back empty, since sets are added only after the
            // whole load has succeeded.
            Dictionary<long, ReactionDataSet> dataSetDictionary = new Dictionary<long, ReactionDataSet>();
            // Drops reactions cached by an earlier load before reading; GetReaction clears the
            // cache again when it starts.
            tempReactionDictioary.Clear();

            try
            {
                connection.Open();
                // A null ID array selects every data set and every reaction instead of filtering
                // by ID.
                ReactionDataSet[] dataSetArray = LoadReactionDataSetWhenConnectionOpened(null);
                foreach (ReactionDataSet dataSet in dataSetArray)
                {
                    // Keys are data set IDs, so Dictionary.Add needs them to be unique among the
                    // loaded rows.
                    dataSetDictionary.Add(dataSet.ID, dataSet);
                }
            }
            catch (OleDbException error)
            {
                // Failures are reported at fatal level under the Database resource string with the
                // full exception text and are not rethrown; exception types other than
                // OleDbException are not caught here.
                string path = ResourceKey.GetString("Database");
                string message = error.ToString();
                ErrorReporter.ErrorReporter.ReportError(path, ErrorLevel.Fatal, message, false, false, true);
            }
            finally
            {
                // Runs after success or failure so the shared connection is closed for the next
                // call.
                connection.Close();
            }

            return dataSetDictionary;
        }

        /// <summary>
        /// Loads the noun with the specified Ids from the database.
        /// </summary>
        /// <param name="reactionDataSetIDArray">Array of Ids of objects to be loaded.</param>
        /// <returns>Array of nouns equivalent to given Ids.</returns>
        public ReactionDataSet[] LoadReactionDataSet(params long[] reactionDataSetIDArray)
        {
            // Null or empty input returns null rather than an empty array and leaves the reaction
            // cache untouched.
            if (reactionDataSetIDArray == null || reactionDataSetIDArray.Length == 0)
            {
                return null;
            }

            // Clears reactions cached by an earlier load so only reactions of the requested sets
            // are linked.
            tempReactionDictioary.Clear();
            ReactionDataSet[] dataSetArray = null;
            OleDbDataReader reader = null;

            try
            {
                connection.Open();
                // The result holds one entry per data set row read, not one per requested ID, so
                // IDs without a stored row are simply absent.
                dataSetArray = LoadReactionDataSetWhenConnectionOpened(reactionDataSetIDArray);
            }
            catch (OleDbException error)
            {
                string path = ResourceKey.GetString("Database");
                string message = error.ToString();
                ErrorReporter.ErrorReporter.ReportError(path, ErrorLevel.Fatal, message, false, false, true);
            }
            finally
            {
                // Closes the connection through the helper whether or not the load succeeded.
                SQLHelper.Close(connection, reader);
            }

            // Null when an OleDbException was reported, because the array is only assigned after a
            // successful load.
            return dataSetArray;
        }

        /// <summary>
        /// Deletes the objects with the specified Ids.
        /// </summary>
        /// <param name="reactionDataSetArray">Array of nouns which Ids are same as the nouns to be deleted.</param>
        public void DeleteReactionDataSet(params ReactionDataSet[] reactionDataSetArray)
        {
            // Nothing to delete, so the connection is never opened.
            if (reactionDataSetArray == null || reactionDataSetArray.Length == 0)
            {
                return;
            }

            OleDbTransaction transaction = null;

            try
            {
                connection.Open();
                // All rows of all given data sets are deleted in one transaction, so either every
                // delete commits or, on an OleDbException, the rollback undoes them all.
                transaction = connection.BeginTransaction();
                DeleteReactionDataSet(transaction, reactionDataSetArray);
                transaction.Commit();
            }
            catch (OleDbException error)
            {
                // The transaction is still null if Open or BeginTransaction threw, so the helper
                // can be handed null here.
                SQLHelper.RollBack(transaction);
                string path = ResourceKey.GetString("Database");
                string message = error.ToString();
                ErrorReporter.ErrorReporter.ReportError(path, ErrorLevel.Fatal, message, false, false, true);
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Insert the variables in an array to database.
        /// </summary>
        /// <param name="reactionDataSetArray">The array of the variables to be inserted.</param>
        public void InsertReactionDataSet(params ReactionDataSet[] reactionDataSetArray)
        {
            if (reactionDataSetArray == null || reactionDataSetArray.Length == 0)
            {
                return;
            }

            OleDbTransaction transaction = null;

            try
            {
                connection.Open();
                foreach (ReactionDataSet dataSet in reactionDataSetArray)
                {
                    // Each data set gets its own transaction, committed before the next begins. If
                    // an insert fails, the rollback undoes only the data set being inserted; sets
                    // committed earlier in the loop stay in the database and later ones are not
                    // attempted.
                    transaction = connection.BeginTransaction();
                    InsertReactionDataSet(transaction, dataSet);
                    transaction.Commit();
                }
            }
            catch (OleDbException error)
            {
                SQLHelper.RollBack(transaction);
                string path = ResourceKey.GetString("Database");
                string message = error.ToString();
                ErrorReporter.ErrorReporter.ReportError(path, ErrorLevel.Fatal, message, false, false, true);
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Updates the reaction data set to the database.
        /// </summary>
        /// <param name="reactionDataSetArray">Array of reaction data set.</param>
        public void UpdateReactionDataSet(params ReactionDataSet[] reactionDataSetArray)
        {
            if (reactionDataSetArray == null || reactionDataSetArray.Length == 0)
            {
                return;
            }

            OleDbTransaction transaction = null;

            try
            {
                // Collects the incoming IDs so the stored versions of the same data sets can be
                // loaded first.
                List<long> IDList = new List<long>();
                foreach (ReactionDataSet reactionDataSet in reactionDataSetArray)
                {
                    IDList.Add(reactionDataSet.ID);
                }

                connection.Open();
                // Reading the stored copy, with its reactions and coefficient rows, yields the IDs
                // now in the database; deleting by those instead of by the incoming objects also
                // removes reactions and coefficients the caller has dropped. Example: if set 5 has
                // reactions 10 and 11 stored and the new object keeps only 10, reaction 11's rows
                // are deleted too. This load runs before the transaction begins and refills the
                // reaction cache.
                ReactionDataSet[] reactionDataSetInDatabase = LoadReactionDataSetWhenConnectionOpened(IDList.ToArray());
                transaction = connection.BeginTransaction();
                // Data sets with no stored copy contribute nothing to the delete and are only
                // inserted below, so an update also adds new IDs.
                DeleteReactionDataSet(transaction, reactionDataSetInDatabase);

                // Every incoming set is re-inserted in the same transaction as the delete, so an
                // insert failure rolls the delete back as well.
                foreach (ReactionDataSet reactionDataSet in reactionDataSetArray)
                {
                    InsertReactionDataSet(transaction, reactionDataSet);
                }

                transaction.Commit();
            }
            catch (OleDbException error)
            {
                SQLHelper.RollBack(transaction);
                string path = ResourceKey.GetString("Database");
                string message = error.ToString();
                ErrorReporter.ErrorReporter.ReportError(path, ErrorLevel.Fatal, message, false, false, true);
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Moves each cached reaction into the Reactions dictionary of the data set whose ID equals
        /// its ReactionDataSetID; reactions whose set was not loaded are skipped. It returns early
        /// when no data sets were read, and Reactions.Add needs each reaction ID to be new within
        /// its set.
        /// </summary>
        private void AddReactionToDataSet(Dictionary<long, ReactionDataSet> dataSetDictionary)
        {
            if (dataSetDictionary == null || dataSetDictionary.Count == 0)
            {
                return;
            }

            foreach (KeyValuePair<long, Reaction> kvp in tempReactionDictioary)
            {
                Reaction reaction = kvp.Value;
                ReactionDataSet dataSet = null;
                if (dataSetDictionary.TryGetValue(reaction.ReactionDataSetID, out dataSet))
                {
                    dataSet.Reactions.Add(reaction.ReactionID, reaction);
                }
            }
        }

        /// <summary>
        /// Core load, needing an open connection. It reads data set rows (all when the ID array is
        /// null or empty, else only those IDs), disposes that reader, loads the matching reactions
        /// and their details into the cache, then attaches the reactions to the sets. Both load
        /// methods and the update use it; the update depends on the returned objects carrying their
        /// reaction and coefficient IDs.
        /// </summary>
        private ReactionDataSet[] LoadReactionDataSetWhenConnectionOpened(params long[] reactionDataSetIDArray)
        {
            ReactionDataSet[] dataSetArray = null;

            string sql = SQLHelper.CreateSelectSQL(TableNameReactionDataSet);
            if (reactionDataSetIDArray != null && reactionDataSetIDArray.Length != 0)
            {
                sql = SQLHelper.CreateSelectSQL(TableNameReactionDataSet, null, columnIDReactionDataSet, reactionDataSetIDArray);
            }

            OleDbCommand command = new OleDbCommand(sql, connection);
            using (OleDbDataReader reader = command.ExecuteReader())
            {
                dataSetArray = GetReactionDataSet(reader);
            }

            // Reactions are narrowed by the same data set IDs, through the ReactionDataSetID
            // column of the reaction table.
            LoadReactionWhenConnectionOpened(reactionDataSetIDArray);
            Dictionary<long, ReactionDataSet> dataSetDictionary = new Dictionary<long, ReactionDataSet>();

            foreach (ReactionDataSet dataSet in dataSetArray)
            {
                dataSetDictionary.Add(dataSet.ID, dataSet);
            }

            AddReactionToDataSet(dataSetDictionary);
            return dataSetArray;
        }

        /// <summary>
        /// Reads reaction rows into the cache, then the three detail tables. The detail loaders
        /// read whole tables and keep only rows matching a cached reaction, so GetReaction has to
        /// fill the cache before they run.
        /// </summary>
        private void LoadReactionWhenConnectionOpened(params long[] reactionDataSetIDArray)
        {
            string sql = SQLHelper.CreateSelectSQL(TableNameReaction);
            if (reactionDataSetIDArray != null && reactionDataSetIDArray.Length != 0)
            {
                sql = SQLHelper.CreateSelectSQL(TableNameReaction, null, columnIDReactionDataSet, reactionDataSetIDArray);
            }

            OleDbCommand command = new OleDbCommand(sql, connection);
            using (OleDbDataReader reader = command.ExecuteReader())
            {
                GetReaction(reader);
            }

            LoadReactionDetailWhenConnectionOpened();
        }

        /// <summary>
        /// Each of the three reads its full table with no ID filter in the SQL; rows are matched to
        /// cached reactions in memory.
        /// </summary>
        private void LoadReactionDetailWhenConnectionOpened()
        {
            LoadReactionCoefficientWhenConnectionOpened();
            LoadAdsorptionConcentrationExponentWhenConnectionOpened();
            LoadAdsorptionConstantCoefficientWhenConnectionOpened();
        }

        /// <summary>
        /// Reads the whole coefficient table; GetReactionCoeifficient drops rows whose reaction is
        /// not cached.
        /// </summary>
        private void LoadReactionCoefficientWhenConnectionOpened()
        {
            OleDbCommand command = new OleDbCommand(SQLHelper.CreateSelectSQL(TableNameReactionCoeifficient), connection);
            using (OleDbDataReader reader = command.ExecuteReader())
            {
                GetReactionCoeifficient(reader);
            }
        }

        /// <summary>
        /// Reads the whole adsorption exponent table; each row is offered to every cached reaction.
        /// </summary>
        private void LoadAdsorptionConcentrationExponentWhenConnectionOpened()
        {
            OleDbCommand command = new OleDbCommand(SQLHelper.CreateSelectSQL(TableNameAdsorptionExponent), connection);
            using (OleDbDataReader reader = command.ExecuteReader())
            {
                GetAdsorptionConcentrationExponent(reader);
            }
        }

        /// <summary>
        /// Reads the whole adsorption constant table; rows for reactions not in the cache are
        /// ignored.
        /// </summary>
        private void LoadAdsorptionConstantCoefficientWhenConnectionOpened()
        {
            OleDbCommand command = new OleDbCommand(SQLHelper.CreateSelectSQL(TableNameAdsorptionCoeffient), connection);
            using (OleDbDataReader reader = command.ExecuteReader())
            {
                GetAdsorptionConstantCoefficient(reader);
            }
        }

        /// <summary>
        /// Gathers IDs from the given objects and deletes in a fixed order: coefficient and
        /// exponent rows by coefficient ID, then reaction and adsorption constant rows by reaction
        /// ID, then the data set rows themselves. The reaction and element IDs are those returned
        /// by GetReactionIDArray and GetReactionElementIDArray of each object.
        /// </summary>
        private void DeleteReactionDataSet(OleDbTransaction transaction, params ReactionDataSet[] reactionDataSetArray)
        {
            List<long> reactionDataSetIDList = new List<long>();
            List<long> reactionIDList = new List<long>();
            List<long> coefficientIDList = new List<long>();
            foreach (ReactionDataSet reactionDataSet in reactionDataSetArray)
            {
                // Data set IDs are de-duplicated; reaction and coefficient IDs are passed on as
                // given, repeats included.
                if (!reactionDataSetIDList.Contains(reactionDataSet.ID))
                {
                    reactionDataSetIDList.Add(reactionDataSet.ID);
                }

                reactionIDList.AddRange(reactionDataSet.GetReactionIDArray());
                coefficientIDList.AddRange(reactionDataSet.GetReactionElementIDArray());
            }

            DeleteReactElementInformation(transaction, coefficientIDList.ToArray());
            DeleteReactionInformation(transaction, reactionIDList.ToArray());
            DeleteReactionDataSet(transaction, reactionDataSetIDList.ToArray());
        }

        /// <summary>
        /// Removes data set rows by ID, issuing no statement for an empty list. The command is
        /// bound to the transaction's connection and to the transaction itself, which ADO.NET
        /// requires while a local transaction is pending on that connection.
        /// </summary>
        private void DeleteReactionDataSet(OleDbTransaction transaction, params long[] reactionDataSetIDArray)
        {
            if (reactionDataSetIDArray == null || reactionDataSetIDArray.Length == 0)
            {
                return;
            }

            OleDbCommand command = new OleDbCommand(SQLHelper.CreateDeleteSQL(TableNameReactionDataSet, columnIDReactionDataSet, reactionDataSetIDArray), transaction.Connection, transaction);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Reaction rows and their adsorption constant rows share the ReactionID key, so one ID
        /// list deletes from both tables; an empty list issues nothing.
        /// </summary>
        private void DeleteReactionInformation(OleDbTransaction transaction, params long[] reactionIDArray)
        {
            if (reactionIDArray == null || reactionIDArray.Length == 0)
            {
                return;
            }

            DeleteReaction(transaction, reactionIDArray);
            DeleteAdsorptionConstantCoefficient(transaction, reactionIDArray);
        }

        /// <summary>
        /// These single-table deletes rely on their callers to skip empty ID lists.
        /// </summary>
        private void DeleteReaction(OleDbTransaction transaction, params long[] reactionIDArray)
        {
            OleDbCommand command = new OleDbCommand(SQLHelper.CreateDeleteSQL(TableNameReaction, columnIDRxn, reactionIDArray), transaction.Connection, transaction);
            command.ExecuteNonQuery();
        }

        private void DeleteAdsorptionConstantCoefficient(OleDbTransaction transaction, params long[] reactionIDArray)
        {
            OleDbCommand command = new OleDbCommand(SQLHelper.CreateDeleteSQL(TableNameAdsorptionCoeffient, columnIDRxn, reactionIDArray), transaction.Connection, transaction);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Coefficient rows and adsorption exponent rows share CoefficientID, so one list deletes
        /// from both; skipped when the list is empty.
        /// </summary>
        private void DeleteReactElementInformation(OleDbTransaction transaction, params long[] coefficientIDArray)
        {
            if (coefficientIDArray == null || coefficientIDArray.Length == 0)
            {
                return;
            }

            DeleteReactionCoefficient(transaction, coefficientIDArray);
            DeleteAdsorptionExponent(transaction, coefficientIDArray);
        }

        private void DeleteReactionCoefficient(OleDbTransaction transaction, params long[] coefficientIDArray)
        {
            OleDbCommand command = new OleDbCommand(SQLHelper.CreateDeleteSQL(TableNameReactionCoeifficient, columnIDCoeifficient, coefficientIDArray), transaction.Connection, transaction);
            command.ExecuteNonQuery();
        }

        private void DeleteAdsorptionExponent(OleDbTransaction transaction, params long[] coefficientIDArray)
        {
            OleDbCommand command = new OleDbCommand(SQLHelper.CreateDeleteSQL(TableNameAdsorptionExponent, columnIDCoeifficient, coefficientIDArray), transaction.Connection, transaction);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Writes the data set row first and then each of its reactions with their child rows, all
        /// on the caller's transaction; the caller decides when to commit.
        /// </summary>
        private void InsertReactionDataSet(OleDbTransaction transaction, ReactionDataSet dataSet)
        {
            // The same array builds the INSERT text and is bound to the command; OLE DB text
            // commands bind parameters by position, so both must see them in the same order.
            OleDbParameter[] parameterArray = GenerateParameters(dataSet);
            // insert the reaction set data first
            OleDbCommand command = new OleDbCommand(SQLHelper.CreateInsertSQL(TableNameReactionDataSet, parameterArray), transaction.Connection, transaction);
            command.Parameters.AddRange(parameterArray);
            command.ExecuteNonQuery();

            // insert reactions
            foreach (KeyValuePair<long, Reaction> kvp in dataSet.Reactions)
            {
                InsertReaction(transaction, kvp.Value);
            }
        }

        /// <summary>
        /// Inserts the reaction row, then one coefficient row per reactant and product, then its
        /// adsorption rows.
        /// </summary>
        private void InsertReaction(OleDbTransaction transaction, Reaction reaction)
        {
            OleDbParameter[] parameterArray = GenerateParameters(reaction);
            // insert the reaction first
            OleDbCommand command = new OleDbCommand(SQLHelper.CreateInsertSQL(TableNameReaction, parameterArray), transaction.Connection, transaction);
            command.Parameters.AddRange(parameterArray);
            command.ExecuteNonQuery();

            // insert reaction elements
            foreach (KeyValuePair<long, ReactElement> kvp in reaction.Reactants)
            {
                ReactElement reactElement = kvp.Value;
                // The component's term 1 and term 2 exponents are looked up by coefficient ID and
                // stored on its coefficient row, where GetReactionCoeifficient reads them back
                // into UpdateExponent.
                double? exponentTerm1 = reaction.Term1.GetExponent(reactElement.CoefficientID);
                double? exponentTerm2 = reaction.Term2.GetExponent(reactElement.CoefficientID);
                // True marks a reactant, whose coefficient GenerateParameters stores as a negative
                // number; products pass false and keep the positive value.
                InsertReactElement(transaction, reactElement, reaction.ReactionID, exponentTerm1, exponentTerm2, true);
            }

            foreach (KeyValuePair<long, ReactElement> kvp in reaction.Products)
            {
                ReactElement reactElement = kvp.Value;
                double? exponentTerm1 = reaction.Term1.GetExponent(reactElement.CoefficientID);
                double? exponentTerm2 = reaction.Term2.GetExponent(reactElement.CoefficientID);
                InsertReactElement(transaction, reactElement, reaction.ReactionID, exponentTerm1, exponentTerm2, false);
            }

            // insert adsorption
            InsertAdsorption(transaction, reaction.Adsorption, reaction.ReactionID);
        }

        /// <summary>
        /// Writes one coefficient table row from the element, its reaction ID, both term exponents
        /// (either may be null) and the reactant flag.
        /// </summary>
        private void InsertReactElement(OleDbTransaction transaction, ReactElement reactElement, long reactionID, double? exponentTerm1, double? exponentTerm2, bool isReactant)
        {
            OleDbParameter[] parameterArray = GenerateParameters(reactElement, reactionID, exponentTerm1, exponentTerm2, isReactant);

            OleDbCommand command = new OleDbCommand(SQLHelper.CreateInsertSQL(TableNameReactionCoeifficient, parameterArray), transaction.Connection, transaction);
            command.Parameters.AddRange(parameterArray);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Without adsorption no rows are written. Otherwise, for each driving force term keyed by
        /// its term number, the constant coefficient row goes first and then one exponent row for
        /// each reactant and product exponent.
        /// </summary>
        private void InsertAdsorption(OleDbTransaction transaction, Adsorption adsorption, long reactionID)
        {
            if (adsorption == null)
            {
                return;
            }

            foreach (KeyValuePair<int, DrivingForceTerm> kvp in adsorption.DrivingForceTerms)
            {
                int termNumber = kvp.Key;
                DrivingForceTerm term = kvp.Value;
                this.InsertConstantCoefficient(transaction, term.DrivingForceCoefficient, reactionID, termNumber);

                // Reactant and product exponents go to the same table in the same form, so one
                // loop walks a two-element array holding both dictionaries.
                Dictionary<long, DrivingForceExponent>[] reactantProductExponentArray = new Dictionary<long, DrivingForceExponent>[2];
                reactantProductExponentArray[0] = term.ReactantExponentDictionary;
                reactantProductExponentArray[1] = term.ProductExponentDictionary;

                foreach (Dictionary<long, DrivingForceExponent> reactantProductExponent in reactantProductExponentArray)
                {
                    foreach (KeyValuePair<long, DrivingForceExponent> kvpExponent in reactantProductExponent)
                    {
                        // Exponent rows carry the coefficient ID and term number but no reaction
                        // ID, which is why loading offers each of them to every cached reaction.
                        this.InsertConcentrationExponent(transaction, kvpExponent.Value, termNumber);
                    }
                }
            }
        }

        /// <summary>
        /// Exponents that report no data are skipped, so no row is written for them.
        /// </summary>
        private void InsertConcentrationExponent(OleDbTransaction transaction, DrivingForceExponent drivingForceExponent, int termNumber)
        {
            if (!drivingForceExponent.HasData())
            {
                return;
            }

            OleDbParameter[] parameterArray = GenerateParameters(drivingForceExponent, termNumber);

            OleDbCommand command = new OleDbCommand(SQLHelper.CreateInsertSQL(TableNameAdsorptionExponent, parameterArray), transaction.Connection, transaction);
            command.Parameters.AddRange(parameterArray);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// A null coefficient or one without data is skipped; otherwise one row keyed by reaction
        /// ID and term number is written.
        /// </summary>
        private void InsertConstantCoefficient(OleDbTransaction transaction, DrivingForceCoefficient coefficient, long reactionID, int termNumber)
        {
            if ((coefficient == null) || !coefficient.HasData())
            {
                return;
            }

            OleDbParameter[] parameterArray = GenerateParameters(coefficient, reactionID, termNumber);

            OleDbCommand command = new OleDbCommand(SQLHelper.CreateInsertSQL(TableNameAdsorptionCoeffient, parameterArray), transaction.Connection, transaction);
            command.Parameters.AddRange(parameterArray);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Turns each data set row into a ReactionDataSet with ID, name, comment and type; ordinals
        /// are looked up once before the loop. Text values go through "as string", so a null or
        /// non-string value becomes null.
        /// </summary>
        private ReactionDataSet[] GetReactionDataSet(OleDbDataReader reader)
        {
            List<ReactionDataSet> dataSetList = new List<ReactionDataSet>();
            int id = reader.GetOrdinal(columnIDReactionDataSet);
            int name = reader.GetOrdinal(columnNameReactionDataSet);
            int comment = reader.GetOrdinal(columnCommentReactionDataSet);
            int type = reader.GetOrdinal(columnTypeReactionDataSet);
            LanguageManager.GetLanguageManagerSingleton(null);

            while (reader.Read())
            {
                object value = null;
                SQLHelper.GetValue(reader, id, ref value);
                // If GetValue yields null here, Convert.ToInt64 turns it into 0.
                ReactionDataSet dataSet = new ReactionDataSet(Convert.ToInt64(value));

                SQLHelper.GetValue(reader, name, ref value);
                dataSet.Name = value as string;

                SQLHelper.GetValue(reader, comment, ref value);
                dataSet.Comment = value as string;

                SQLHelper.GetValue(reader, type, ref value);
                dataSet.Type = value as string;

                dataSetList.Add(dataSet);
            }

            return dataSetList.ToArray();
        }

        /// <summary>
        /// Rebuilds the reaction cache from reaction rows: creates each Reaction from its ID, data
        /// set ID and nullable key component, then fills name, sequence, comment, conversion,
        /// tolerance, heat of reaction, a new Kinetic, both term coefficients, adsorption power and
        /// term count. Cache keys are reaction IDs, so a repeated ID among the rows makes
        /// Dictionary.Add throw.
        /// </summary>
        private void GetReaction(OleDbDataReader reader)
        {
            tempReactionDictioary.Clear();
            int reactionID = reader.GetOrdinal(columnIDRxn);
            int reactionDataSetID = reader.GetOrdinal(columnIDReactionDataSet);
            int tolerance = reader.GetOrdinal(columnToleRxn);
            int keyComponent = reader.GetOrdinal(columnKeyComponentID);
            int heatOfReaction = reader.GetOrdinal(columnHeatOfRxn);
            int heatOfReactionUOM = reader.GetOrdinal(columnHeatOfReactionUOM);
            int conversion = reader.GetOrdinal(columnConversion);
            int sequenceNumber = reader.GetOrdinal(columnSequenceNumber);
            int preExponentialConstant = reader.GetOrdinal(columnPreExponentialConstant);
            int temperatureExponent = reader.GetOrdinal(columnTempExponent);
            int activationEnergy = reader.GetOrdinal(columnActivationEnergy);
            int activationEnergyUOM = reader.GetOrdinal(columnActivationEnergyUOM);
            int refTemperature = reader.GetOrdinal(columnRefTemperature);
            int refTemperatureUOM = reader.GetOrdinal(columnRefTemperatureUOM);
            int concentration = reader.GetOrdinal(columnConcentrationBasis);
            int coeffATerm1 = reader.GetOrdinal(columnDrivingForceCoeffATerm1);
            int coeffBTerm1 = reader.GetOrdinal(columnDrivingForceCoeffBTerm1);
            int coeffCTerm1 = reader.GetOrdinal(columnDrivingForceCoeffCTerm1);
            int coeffDTerm1 = reader.GetOrdinal(columnDrivingForceCoeffDTerm1);
            int coeffATerm2 = reader.GetOrdinal(columnDrivingForceCoeffATerm2);
            int coeffBTerm2 = reader.GetOrdinal(columnDrivingForceCoeffBTerm2);
            int coeffCTerm2 = reader.GetOrdinal(columnDrivingForceCoeffCTerm2);
            int coeffDTerm2 = reader.GetOrdinal(columnDrivingForceCoeffDTerm2);
            int adsorptionPower = reader.GetOrdinal(columnAdsorptionPower);
            int termNumber = reader.GetOrdinal(columnNumberOfTerms);
            int reactionName = reader.GetOrdinal(columnRxnName);
            int comment = reader.GetOrdinal(columnRxnComment);

            while (reader.Read())
            {
                object value = null;
                SQLHelper.GetValue(reader, reactionID, ref value);
                long rID = Convert.ToInt64(value);
                SQLHelper.GetValue(reader, reactionDataSetID, ref value);
                long rDSID = Convert.ToInt64(value);
                long? keyComponentID = null;
                SQLHelper.GetValue(reader, keyComponent, ref keyComponentID);
                Reaction reaction = new Reaction(rID, rDSID, keyComponentID);

                SQLHelper.GetValue(reader, reactionName, ref value);
                reaction.ReactionName = value as string;

                // Assigned only when a value was read; otherwise the Reaction keeps its own
                // sequence number.
                SQLHelper.GetValue(reader, sequenceNumber, ref value);
                if (value != null)
                {
                    reaction.SequenceNumber = Convert.ToInt64(value);
                }

                SQLHelper.GetValue(reader, comment, ref value);
                reaction.Comment = value as string;

                double? doubleValue = null;
                SQLHelper.GetValue(reader, conversion, ref doubleValue);
                reaction.Conversion = doubleValue;

                // Tolerance takes only a present value; with none read, the Reaction keeps
                // whatever it was constructed with.
                SQLHelper.GetValue(reader, tolerance, ref doubleValue);
                if (doubleValue.HasValue)
                {
                    reaction.Tolerance = doubleValue.Value;
                }

                SQLHelper.GetValue(reader, heatOfReaction, ref doubleValue);
                reaction.HeatOfReaction = doubleValue;

                SQLHelper.GetValue(reader, heatOfReactionUOM, ref value);
                reaction.HeatOfReactionUOM = value as string;

                // Every loaded reaction gets a new Kinetic, even when all its kinetic columns are
                // empty.
                Kinetic kinetic = new Kinetic();
                reaction.Kinetic = kinetic;

                SQLHelper.GetValue(reader, preExponentialConstant, ref doubleValue);
                kinetic.PreExponentConstant = doubleValue;
                SQLHelper.GetValue(reader, temperatureExponent, ref doubleValue);
                kinetic.TemperatureExponent = doubleValue;
                SQLHelper.GetValue(reader, activationEnergy, ref doubleValue);
                kinetic.ActivationEnergy = doubleValue;
                SQLHelper.GetValue(reader, activationEnergyUOM, ref value);
                kinetic.ActivationEnergyUOM = value as string;
                SQLHelper.GetValue(reader, refTemperature, ref doubleValue);
                kinetic.ReferenceTemperature = doubleValue;
                SQLHelper.GetValue(reader, refTemperatureUOM, ref value);
                kinetic.ReferenceTemperatureUOM = value as string;
                SQLHelper.GetValue(reader, concentration, ref value);
                kinetic.ConcentrationBasis = value as string;

                // Term 1 and term 2 coefficients come from the reaction row's own columns; any
                // adsorption constant row for the same reaction and term is read later and passed
                // to UpdateDrivingForceCoeffient after these are set.
                DrivingForceCoefficient coeff = new DrivingForceCoefficient();
                SQLHelper.GetValue(reader, coeffATerm1, ref doubleValue);
                coeff.A = doubleValue;
                SQLHelper.GetValue(reader, coeffBTerm1, ref doubleValue);
                coeff.B = doubleValue;
                SQLHelper.GetValue(reader, coeffCTerm1, ref doubleValue);
                coeff.C = doubleValue;
                SQLHelper.GetValue(reader, coeffDTerm1, ref doubleValue);
                coeff.D = doubleValue;
                reaction.Term1.DrivingForceCoefficient = coeff;

                coeff = new DrivingForceCoefficient();
                SQLHelper.GetValue(reader, coeffATerm2, ref doubleValue);
                coeff.A = doubleValue;
                SQLHelper.GetValue(reader, coeffBTerm2, ref doubleValue);
                coeff.B = doubleValue;
                SQLHelper.GetValue(reader, coeffCTerm2, ref doubleValue);
                coeff.C = doubleValue;
                SQLHelper.GetValue(reader, coeffDTerm2, ref doubleValue);
                coeff.D = doubleValue;
                reaction.Term2.DrivingForceCoefficient = coeff;


                // Reaction.Adsorption is used with no null check, so a new Reaction must already
                // carry one.
                SQLHelper.GetValue(reader, adsorptionPower, ref doubleValue);
                reaction.Adsorption.AdsorptionPower = doubleValue;
                long? numberOfTerms = null;
                SQLHelper.GetValue(reader, termNumber, ref numberOfTerms);
                reaction.Adsorption.AdsorptionTerms = numberOfTerms;

                tempReactionDictioary.Add(reaction.ReactionID, reaction);
            }
        }

        /// <summary>
        /// Builds reactants and products from coefficient rows. Rows whose reaction is not cached
        /// are skipped, which is how the unfiltered table read is narrowed to the requested data
        /// sets.
        /// </summary>
        private void GetReactionCoeifficient(OleDbDataReader reader)
        {
            int coefficientID = reader.GetOrdinal(columnIDCoeifficient);
            int reactionID = reader.GetOrdinal(columnIDRxn);
            int coefficient = reader.GetOrdinal(columnCoeifficient);
            int componentID = reader.GetOrdinal(columnCompID);
            int phase = reader.GetOrdinal(columnPhase);
            int kineticExponent = reader.GetOrdinal(columnKineticExp);
            int exponentTerm1 = reader.GetOrdinal(columnExponentTerm1);
            int exponentTerm2 = reader.GetOrdinal(columnExponentTerm2);
            int sequenceNumber = reader.GetOrdinal(columnSequenceNumber);
            while (reader.Read())
            {
                object value = null;
                SQLHelper.GetValue(reader, reactionID, ref value);
                long rxnID = Convert.ToInt64(value);
                Reaction reaction = null;
                if (tempReactionDictioary.ContainsKey(rxnID))
                {
                    reaction = tempReactionDictioary[rxnID];
                }
                else
                {
                    continue;
                }

                SQLHelper.GetValue(reader, coefficientID, ref value);
                long coeffID = Convert.ToInt64(value);

                SQLHelper.GetValue(reader, componentID, ref value);
                long compID = Convert.ToInt64(value);

                ReactElement reactElement = new ReactElement(coeffID, compID);

                SQLHelper.GetValue(reader, sequenceNumber, ref value);
                if (value != null)
                {
                    reactElement.SequenceNumber = Convert.ToInt64(value);
                }

                // Liquid1 and Liquid2, compared case-insensitively, both become Liquid; other
                // phases and null pass through unchanged.
                SQLHelper.GetValue(reader, phase, ref value);
                string phaseValue = value as string;
                if (string.Compare(PhaseLiquid1, phaseValue, true) == 0 || string.Compare(PhaseLiquid2, phaseValue, true) == 0)
                {
                    phaseValue = PhaseLiquid;
                }

                reactElement.Phase = phaseValue;

                double? doubleValue = null;
                SQLHelper.GetValue(reader, kineticExponent, ref doubleValue);
                reactElement.KineticExponent = doubleValue;

                SQLHelper.GetValue(reader, coefficient, ref doubleValue);

                // A missing coefficient counts as 0.0.
                double coeff = 0.0;
                if (doubleValue.HasValue)
                {
                    coeff = doubleValue.Value;
                }

                // The sign picks the side: negative means reactant, stored as its absolute value,
                // and positive means product. Example: -2.0 becomes a reactant with coefficient
                // 2.0, and 1.5 a product with 1.5. A zero or missing coefficient puts the element
                // on neither side, though its exponents below are still recorded.
                if (coeff < 0.0)
                {
                    reactElement.Coefficient = -1.0 * coeff;
                    reaction.Reactants.Add(coeffID, reactElement);
                }

                if (coeff > 0.0)
                {
                    reactElement.Coefficient = coeff;
                    reaction.Products.Add(coeffID, reactElement);
                }

                // Both term exponents are recorded against the coefficient ID whichever side the
                // element landed on.
                SQLHelper.GetValue(reader, exponentTerm1, ref doubleValue);
                reaction.Term1.UpdateExponent(coeffID, doubleValue);

                SQLHelper.GetValue(reader, exponentTerm2, ref doubleValue);
                reaction.Term2.UpdateExponent(coeffID, doubleValue);
            }
        }

        /// <summary>
        /// Applies adsorption exponent rows. With no reaction ID in the row, each exponent with its
        /// coefficient ID and term number is passed to UpdateAdsorptionExponent on every cached
        /// reaction, so the work grows with rows times cached reactions.
        /// </summary>
        private void GetAdsorptionConcentrationExponent(OleDbDataReader reader)
        {
            int coefficientID = reader.GetOrdinal(columnIDCoeifficient);
            int termNumber = reader.GetOrdinal(columnTermNumber);
            int exponent = reader.GetOrdinal(columnExp);

            while (reader.Read())
            {
                object value = null;
                SQLHelper.GetValue(reader, coefficientID, ref value);
                long coeffID = Convert.ToInt64(value);
                SQLHelper.GetValue(reader, termNumber, ref value);
                int termNo = Convert.ToInt32(value);
                double? doubleValue = null;
                SQLHelper.GetValue(reader, exponent, ref doubleValue);

                foreach (KeyValuePair<long, Reaction> kvp in tempReactionDictioary)
                {
                    Reaction reaction = kvp.Value;
                    reaction.UpdateAdsorptionExponent(coeffID, termNo, doubleValue);
                }
            }
        }

        /// <summary>
        /// Applies adsorption constant rows: for a cached reaction, a new coefficient built from
        /// columns A to D is handed over with its term number; rows for other reactions are
        /// ignored.
        /// </summary>
        private void GetAdsorptionConstantCoefficient(OleDbDataReader reader)
        {
            int reactionID = reader.GetOrdinal(columnIDRxn);
            int termNumber = reader.GetOrdinal(columnTermNumber);
            int coeffA = reader.GetOrdinal(columnCoefficientA);
            int coeffB = reader.GetOrdinal(columnCoefficientB);
            int coeffC = reader.GetOrdinal(columnCoefficientC);
            int coeffD = reader.GetOrdinal(columnCoefficientD);

            while (reader.Read())
            {
                object value = null;
                SQLHelper.GetValue(reader, reactionID, ref value);
                long rxnID = Convert.ToInt64(value);
                SQLHelper.GetValue(reader, termNumber, ref value);
                // TermNumber is read as a 32-bit int, matching the Integer type used when it is
                // written.
                int termNo = Convert.ToInt32(value);
                Reaction reaction = null;
                if (tempReactionDictioary.ContainsKey(rxnID))
                {
                    reaction = tempReactionDictioary[rxnID];
                }

                if (reaction != null)
                {
                    DrivingForceCoefficient coefficient = new DrivingForceCoefficient();
                    double? doubleValue = null;
                    SQLHelper.GetValue(reader, coeffA, ref doubleValue);
                    coefficient.A = doubleValue;
                    SQLHelper.GetValue(reader, coeffB, ref doubleValue);
                    coefficient.B = doubleValue;
                    SQLHelper.GetValue(reader, coeffC, ref doubleValue);
                    coefficient.C = doubleValue;
                    SQLHelper.GetValue(reader, coeffD, ref doubleValue);
                    coefficient.D = doubleValue;
                    reaction.UpdateDrivingForceCoeffient(termNo, coefficient);
                }
            }
        }

        /// <summary>
        /// Four parameters, one per data set column: the ID as BigInt and name, comment and type as
        /// VarWChar.
        /// </summary>
        private OleDbParameter[] GenerateParameters(ReactionDataSet dataSet)
        {
            OleDbParameter[] parameterArray = new OleDbParameter[4];
            parameterArray[0] = SQLHelper.CreateParameter(columnIDReactionDataSet, OleDbType.BigInt, dataSet.ID);
            parameterArray[1] = SQLHelper.CreateParameter(columnNameReactionDataSet, OleDbType.VarWChar, dataSet.Name);
            parameterArray[2] = SQLHelper.CreateParameter(columnCommentReactionDataSet, OleDbType.VarWChar, dataSet.Comment);
            parameterArray[3] = SQLHelper.CreateParameter(columnTypeReactionDataSet, OleDbType.VarWChar, dataSet.Type);

            return parameterArray;
        }

        /// <summary>
        /// Builds a variable-length list: ten base values, seven Kinetic values when Kinetic is
        /// set, four A to D values for each term whose coefficient has data, and two adsorption
        /// values. A fully populated reaction gives 10 + 7 + 4 + 4 + 2 = 27 parameters; omitted
        /// groups are simply absent from the arrays passed to CreateInsertSQL and the command.
        /// </summary>
        private OleDbParameter[] GenerateParameters(Reaction reaction)
        {
            List<OleDbParameter> parameterList = new List<OleDbParameter>();
            parameterList.Add(SQLHelper.CreateParameter(columnIDRxn, OleDbType.BigInt, reaction.ReactionID));
            parameterList.Add(SQLHelper.CreateParameter(columnIDReactionDataSet, OleDbType.BigInt, reaction.ReactionDataSetID));
            parameterList.Add(SQLHelper.CreateParameter(columnKeyComponentID, OleDbType.BigInt, reaction.KeyComponentID));
            parameterList.Add(SQLHelper.CreateParameter(columnHeatOfRxn, OleDbType.Double, reaction.HeatOfReaction));
            parameterList.Add(SQLHelper.CreateParameter(columnHeatOfReactionUOM, OleDbType.VarWChar, reaction.HeatOfReactionUOM));
            parameterList.Add(SQLHelper.CreateParameter(columnConversion, OleDbType.Double, reaction.Conversion));
            parameterList.Add(SQLHelper.CreateParameter(columnSequenceNumber, OleDbType.BigInt, reaction.SequenceNumber));
            parameterList.Add(SQLHelper.CreateParameter(columnRxnName, OleDbType.VarWChar, reaction.ReactionName));
            parameterList.Add(SQLHelper.CreateParameter(columnRxnComment, OleDbType.VarWChar, reaction.Comment));
            parameterList.Add(SQLHelper.CreateParameter(columnToleRxn, OleDbType.Double, reaction.Tolerance));

            if (reaction.Kinetic != null)
            {
                parameterList.AddRange(GenerateParameters(reaction.Kinetic));
            }

            // Term 1 coefficients are written only when the coefficient exists and reports data.
            DrivingForceCoefficient coefficient = null;
            if (reaction.Term1 != null)
            {
                coefficient = reaction.Term1.DrivingForceCoefficient;
            }

            if ((coefficient != null) && coefficient.HasData())
            {
                parameterList.Add(SQLHelper.CreateParameter(columnDrivingForceCoeffATerm1, OleDbType.Double, coefficient.A));
                parameterList.Add(SQLHelper.CreateParameter(columnDrivingForceCoeffBTerm1, OleDbType.Double, coefficient.B));
                parameterList.Add(SQLHelper.CreateParameter(columnDrivingForceCoeffCTerm1, OleDbType.Double, coefficient.C));
                parameterList.Add(SQLHelper.CreateParameter(columnDrivingForceCoeffDTerm1, OleDbType.Double, coefficient.D));
            }

            if (reaction.Term2 != null)
            {
                coefficient = reaction.Term2.DrivingForceCoefficient;
            }

            if ((coefficient != null) && coefficient.HasData())
            {
                parameterList.Add(SQLHelper.CreateParameter(columnDrivingForceCoeffATerm2, OleDbType.Double, coefficient.A));
                parameterList.Add(SQLHelper.CreateParameter(columnDrivingForceCoeffBTerm2, OleDbType.Double, coefficient.B));
                parameterList.Add(SQLHelper.CreateParameter(columnDrivingForceCoeffCTerm2, OleDbType.Double, coefficient.C));
                parameterList.Add(SQLHelper.CreateParameter(columnDrivingForceCoeffDTerm2, OleDbType.Double, coefficient.D));
            }

            // Adsorption power and term count go on the reaction row; per-term coefficients and
            // exponents are written to their own tables by InsertAdsorption.
            Adsorption adsorption = reaction.Adsorption;
            if (adsorption != null)
            {
                parameterList.Add(SQLHelper.CreateParameter(columnAdsorptionPower, OleDbType.Double, adsorption.AdsorptionPower));
                parameterList.Add(SQLHelper.CreateParameter(columnNumberOfTerms, OleDbType.BigInt, adsorption.AdsorptionTerms));
            }

            return parameterList.ToArray();
        }

        /// <summary>
        /// Seven kinetic parameters: constants, energies and temperatures as Double, and their
        /// units and the concentration basis as VarWChar.
        /// </summary>
        private OleDbParameter[] GenerateParameters(Kinetic kinetic)
        {
            OleDbParameter[] parameterArray = new OleDbParameter[7];
            parameterArray[0] = SQLHelper.CreateParameter(columnPreExponentialConstant, OleDbType.Double, kinetic.PreExponentConstant);
            parameterArray[1] = SQLHelper.CreateParameter(columnTempExponent, OleDbType.Double, kinetic.TemperatureExponent);
            parameterArray[2] = SQLHelper.CreateParameter(columnActivationEnergy, OleDbType.Double, kinetic.ActivationEnergy);
            parameterArray[3] = SQLHelper.CreateParameter(columnActivationEnergyUOM, OleDbType.VarWChar, kinetic.ActivationEnergyUOM);
            parameterArray[4] = SQLHelper.CreateParameter(columnRefTemperature, OleDbType.Double, kinetic.ReferenceTemperature);
            parameterArray[5] = SQLHelper.CreateParameter(columnRefTemperatureUOM, OleDbType.VarWChar, kinetic.ReferenceTemperatureUOM);
            parameterArray[6] = SQLHelper.CreateParameter(columnConcentrationBasis, OleDbType.VarWChar, kinetic.ConcentrationBasis);

            return parameterArray;
        }

        /// <summary>
        /// Reverses the load mapping for one coefficient row: reactants get a negated coefficient
        /// and a Liquid phase is stored as Liquid1. Example: a reactant with coefficient 2.0 is
        /// saved as -2.0, and phase "liquid" in any letter case becomes Liquid1, while Liquid2 and
        /// other phases are stored unchanged.
        /// </summary>
        private OleDbParameter[] GenerateParameters(ReactElement reactElement, long reactionID, double? exponentTerm1, double? exponentTerm2, bool isReactant)
        {
            double coefficientValue = reactElement.Coefficient;
            if (isReactant)
            {
                coefficientValue = -1.0 * reactElement.Coefficient;
            }

            string phase = reactElement.Phase;

            if (string.Compare(PhaseLiquid, phase, true) == 0)
            {
                phase = PhaseLiquid1;
            }

            OleDbParameter[] parameterArray = new OleDbParameter[9];
            parameterArray[0] = SQLHelper.CreateParameter(columnIDCoeifficient, OleDbType.BigInt, reactElement.CoefficientID);
            parameterArray[1] = SQLHelper.CreateParameter(columnIDRxn, OleDbType.BigInt, reactionID);
            parameterArray[2] = SQLHelper.CreateParameter(columnCoeifficient, OleDbType.Double, coefficientValue);
            parameterArray[3] = SQLHelper.CreateParameter(columnCompID, OleDbType.BigInt, reactElement.ComponentID);
            parameterArray[4] = SQLHelper.CreateParameter(columnPhase, OleDbType.VarWChar, phase);
            parameterArray[5] = SQLHelper.CreateParameter(columnKineticExp, OleDbType.Double, reactElement.KineticExponent);
            parameterArray[6] = SQLHelper.CreateParameter(columnExponentTerm1, OleDbType.Double, exponentTerm1);
            parameterArray[7] = SQLHelper.CreateParameter(columnExponentTerm2, OleDbType.Double, exponentTerm2);
            parameterArray[8] = SQLHelper.CreateParameter(columnSequenceNumber, OleDbType.BigInt, reactElement.SequenceNumber);
            return parameterArray;
        }

        /// <summary>
        /// Three parameters for one exponent row, with the term number as a 32-bit Integer rather
        /// than BigInt.
        /// </summary>
        private OleDbParameter[] GenerateParameters(DrivingForceExponent drivingForceExponent, int termNumber)
        {
            OleDbParameter[] parameterArray = new OleDbParameter[3];
            parameterArray[0] = SQLHelper.CreateParameter(columnIDCoeifficient, OleDbType.BigInt, drivingForceExponent.CoefficientID);
            parameterArray[1] = SQLHelper.CreateParameter(columnTermNumber, OleDbType.Integer, termNumber);
            parameterArray[2] = SQLHelper.CreateParameter(columnExp, OleDbType.Double, drivingForceExponent.Exponent);
            return parameterArray;
        }

        /// <summary>
        /// Six parameters for one adsorption constant row keyed by reaction ID and term number,
        /// with A to D as nullable Doubles.
        /// </summary>
        private OleDbParameter[] GenerateParameters(DrivingForceCoefficient coefficient, long reactionID, int termNumber)
        {
            OleDbParameter[] parameterArray = new OleDbParameter[6];
            parameterArray[0] = SQLHelper.CreateParameter(columnIDRxn, OleDbType.BigInt, reactionID);
            parameterArray[1] = SQLHelper.CreateParameter(columnTermNumber, OleDbType.Integer, termNumber);
            parameterArray[2] = SQLHelper.CreateParameter(columnCoefficientA, OleDbType.Double, coefficient.A);
            parameterArray[3] = SQLHelper.CreateParameter(columnCoefficientB, OleDbType.Double, coefficient.B);
            parameterArray[4] = SQLHelper.CreateParameter(columnCoefficientC, OleDbType.Double, coefficient.C);
            parameterArray[5] = SQLHelper.CreateParameter(columnCoefficientD, OleDbType.Double, coefficient.D);
            return parameterArray;
        }
    }
}
