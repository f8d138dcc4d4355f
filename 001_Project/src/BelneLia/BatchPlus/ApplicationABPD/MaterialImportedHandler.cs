/*
 * Declares a parameterless import-notification delegate and an ID kind enum with values 0 and 1.
 */
using BelneLia.BatchPlus.Types;
using BelneLia.BatchPlus.Exceptions;

namespace BelneLia.BatchPlus.ApplicationABPD
{
    public delegate void MaterialImportedHandler();

    public enum IDType
    {
        MaterialID = 0,
        CustomMaterialPropertyID = 1
    }
}
