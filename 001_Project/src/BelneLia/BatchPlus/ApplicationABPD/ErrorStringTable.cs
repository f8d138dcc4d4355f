/*
 * Holds fixed English error messages as string constants. The messages ending in ": " expect the
 * caller to append an ID or a name.
 */
namespace BelneLia.BatchPlus.ApplicationABPD
{
    /// <summary>
    /// Because these are const, the values are compiled into each referencing assembly, so any edit
    /// requires rebuilding those assemblies.
    /// </summary>
    public class ErrorStringTable
    {
        public const string STR_INHIBITED_FUNCTION_INVOKED = "The inhibited function is invoked.";
        public const string STR_FAIL_TO_GET_DATABANK_NAMES = "Fail to get data banks' names.";
        public const string STR_FAIL_TO_GET_DEFAULT_DATABANK = "Fail to get default data bank's name.";
        public const string STR_FAIL_TO_FIND_USER_COMPONENT = "Fail to get the user's component.";
        public const string STR_FAIL_TO_LOAD_COMPONENTS = "Fail to load components in the user module.";
        public const string STR_FAIL_TO_SAVE_COMPONENT = "Fail to save the component to Batch Plus.";
        public const string STR_FAIL_TO_JUDGE_MIXTURE = "Fail to judge whether the component is a mixture.";
        public const string STR_FAIL_TO_LOAD_COMPOSITION = "Fail to load the composition data of the mixture.";
        public const string STR_NO_RECORD_FOR_COMPOSITION = "No Record for composition.";
        /// <summary>
        /// Followed by a component ID, like the other messages that end in "Component ID: ".
        /// </summary>
        public const string STR_FAIL_TO_LOAD_THIS_COMPONENT = "Fail to load component. Component ID: ";
        /// <summary>
        /// Followed by the name of the empty databank.
        /// </summary>
        public const string STR_EMPTY_DATABANK = "Empty databank found. Name: ";
        public const string STR_NULL_REFERENCE_COMPONENT = "The component does not exist. Component ID: ";
        /// <summary>
        /// Followed by the databank that failed to open.
        /// </summary>
        public const string STR_FAIL_TO_OPEN_DATABANK = "Fail to open the databank. Databank: ";
        /// <summary>
        /// Followed by the property ID that could not be read.
        /// </summary>
        public const string STR_FAIL_TO_GET_THIS_PROPERTY = "Fail to get the property. Property ID: ";
        public const string STR_FAIL_TO_SET_DATABASE = "Fail to set the local database.";
        public const string STR_FAIL_TO_LOAD_LOCAL_INFO = "Fail to load local info.";
        public const string STR_FAIL_TO_DELETE_COMPONENT = "Fail to delete the component. Component ID: ";
        public const string STR_EMPTY_NAME = "No name found for the component. Component ID: ";
        /// <summary>
        /// Names the four fields checked (id, name, class id, timestamp) before the component ID is
        /// appended.
        /// </summary>
        public const string STR_INVALID_COMPONENT = "The component may not be valid because one or more of the following fields are invalid: id, name, class id, timestamp. Component ID: ";
        public const string STR_INVALID_TIMESTAMP = "Fail to query timestamp for this component. Component ID: ";
    }
}
