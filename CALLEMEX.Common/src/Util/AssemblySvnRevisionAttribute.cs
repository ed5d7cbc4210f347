using System;

namespace CALLEMEX.Common.Util
{
    /// <summary>
    /// The source revision that an assembly was built from. The program reads it by name through
    /// CustomAttributeData, from the first constructor argument.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class AssemblySvnRevisionAttribute : Attribute
    {
        /// <summary>
        /// Marks the assembly with its revision.
        /// </summary>
        public AssemblySvnRevisionAttribute(int revision)
        {
        }
    }
}
