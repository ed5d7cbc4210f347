using System;
using System.Reflection;

namespace CALLEMEX.Common.Util
{
    /// <summary>
    /// Names the product under which the update server offers updates of the assembly that
    /// carries it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class AssemblyProductUpdateAttribute : Attribute
    {
        #region Fields

        private readonly string m_productName;

        #endregion

        #region Constructor

        /// <summary>
        /// Marks the assembly as the product of the given name.
        /// </summary>
        public AssemblyProductUpdateAttribute(string productName)
        {
            m_productName = productName;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the product name that the assembly carries, or null when it carries none.
        /// </summary>
        public static string GetProductName(Assembly assembly)
        {
            AssemblyProductUpdateAttribute attribute = (AssemblyProductUpdateAttribute)GetCustomAttribute(
                assembly, typeof(AssemblyProductUpdateAttribute));
            return (attribute == null) ? null : attribute.m_productName;
        }

        #endregion
    }
}
