using System;
using System.Linq.Expressions;

namespace GARVILIX.Infrastructure.Helper
{
    public static class LambdaHelper
    {
        /// <summary>
        /// Name of the property a lambda reads, e.g. () => SType gives "SType".
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            return ((MemberExpression)property.Body).Member.Name;
        }
    }
}
