/*
 * Copies public property values onto same-named properties of another object, ignoring letter case
 * and using both objects' runtime types rather than TDto and TModel.
 */
using System;
using System.Diagnostics;

namespace GARVILIX.Infrastructure.Helper
{
    public class ObjectToObjectConverter
    {
        private static readonly object Locker = new object();

        public static TModel ConvertToBusinessObject<TDto, TModel>(TDto source, TModel destination)
        {
            try
            {
                // The static lock makes all calls, from any thread, run one at a time.
                lock (Locker)
                {
                    // Fetch the source type and properties.
                    var sourceGetProperties = source.GetType().GetProperties();
                    var destinationSetProperties = destination.GetType().GetProperties();

                    // Loop through the source properties.
                    foreach (System.Reflection.PropertyInfo sourceProp in sourceGetProperties)
                    {
                        // Null values are skipped, so the destination keeps its existing value for
                        // that property.
                        if (sourceProp.GetValue(source, null) == null)
                            continue;

                        foreach (System.Reflection.PropertyInfo destinationProp in destinationSetProperties)
                        {
                            if (sourceProp.Name.ToUpper().Equals(destinationProp.Name.ToUpper()))
                            {
                                // Every matching destination property is set; for example, a
                                // source property symbol holding "ABC" sets destination Symbol.
                                destinationProp.SetValue(destination, sourceProp.GetValue(source, null), null);
                            }
                        }
                    }
                    return destination;
                }
            }
            catch (Exception exp)
            {
                // Any exception, such as a type mismatch or a null source, stops the copy and
                // returns destination with the properties set so far.
                Trace.WriteLine(exp.StackTrace);
                return destination;
            }
        }
    }
}
