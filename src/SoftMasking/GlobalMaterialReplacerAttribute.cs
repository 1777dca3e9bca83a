using System;

namespace SoftMasking
{
    /// <summary>
    /// Marks a class as a global material replacer.
    /// </summary>
    [AttributeUsage( AttributeTargets.Class )]
    public class GlobalMaterialReplacerAttribute : Attribute
    {
    }
}
