/*
 * Compares two objects of one type property by property through reflection, treating them as equal
 * only when both expose the same number of public properties and each same-named pair holds equal
 * values.
 */
using System;
using System.Linq;
using Ionic.Zip;
using System.Windows.Forms;

namespace RootSnap.Utilities
{
    public class PlatformUtil
    {
        public static class ObjectComparator<T>
        {
            #region ClassMethods
            private static bool CompareProperties(T newObject, T oldObject)
            {
                if (newObject.GetType().GetProperties().Length != oldObject.GetType().GetProperties().Length)
                {
                    return false;
                }

                foreach (var newProperty in newObject.GetType().GetProperties())
                {
                    try
                    {
                        // Single throws when no property, or more than one, carries the name; the
                        // catch below turns that, and any getter failure, into a false result.
                        var oldProperty = oldObject
                            .GetType()
                            .GetProperties()
                            .Single(pi => pi.Name == newProperty.Name);

                        if (!object.Equals(newProperty.GetValue(newObject, null), oldProperty.GetValue(oldObject, null)))
                        {
                            return false;
                        }
                    }
                    catch
                    {
                        return false;
                    }

                }

                return true;
            }
            #endregion
        }
    }
}
