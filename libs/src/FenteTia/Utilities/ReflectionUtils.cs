using System.Reflection;

namespace FenteTia.Utilities
{
    /// <summary>
    /// Marks a property of a stored record that takes the value of the property of the same name on the object the
    /// record is made from (<see cref="ReflectionUtils.CopyPropertiesByMachParentAttribute"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MachParentAttribute : Attribute
    {
    }

    public static class ReflectionUtils
    {
        /// <summary>
        /// Sets each writable property of <paramref name="target"/> marked <see cref="MachParentAttribute"/> to the value
        /// of the readable property of the same name and a fitting type on <paramref name="source"/>.
        /// </summary>
        public static void CopyPropertiesByMachParentAttribute(object source, object target)
        {
            if (source == null || target == null)
            {
                return;
            }

            foreach (PropertyInfo targetProperty in target.GetType().GetProperties().Where(p => p.CanWrite && p.IsDefined(typeof(MachParentAttribute), true)))
            {
                PropertyInfo sourceProperty = source.GetType().GetProperty(targetProperty.Name);
                if (sourceProperty != null && sourceProperty.CanRead && targetProperty.PropertyType.IsAssignableFrom(sourceProperty.PropertyType))
                {
                    targetProperty.SetValue(target, sourceProperty.GetValue(source));
                }
            }
        }
    }
}
