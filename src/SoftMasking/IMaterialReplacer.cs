using UnityEngine;

namespace SoftMasking
{
    /// <summary>
    /// Replaces a material with one that supports soft masking.
    /// </summary>
    public interface IMaterialReplacer
    {
        /// <summary>
        /// Replacers with a lower order are asked first.
        /// </summary>
        int order { get; }

        /// <summary>
        /// Returns the replacement, or null when this replacer does not handle the material.
        /// </summary>
        Material Replace(Material material);
    }
}
