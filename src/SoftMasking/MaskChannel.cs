using UnityEngine;

namespace SoftMasking
{

    /// <summary>
    /// As channel weights, each colour sums to 1 so a masked value stays in range. Gray averages R,
    /// G and B: (0.3, 0.6, 0.9) gives 0.6.
    /// </summary>
    public static class MaskChannel
    {

        /// <summary>
        /// Corresponds to R-channel
        /// </summary>
        public static Color red = new Color (1, 0, 0, 0);

        /// <summary>
        /// Corresponds to G-channel
        /// </summary>
        public static Color green = new Color (0, 1, 0, 0);
        
        /// <summary>
        /// Corresponds to B-channel
        /// </summary>
        public static Color blue = new Color (0, 0, 1, 0);

        /// <summary>
        /// Average of the R, G and B channels
        /// </summary>
        public static Color gray = new Color (1/3f, 1/3f, 1/3f, 0);

        /// <summary>
        /// Corresponds to A-channel
        /// </summary>
        public static Color alpha = new Color (0, 0, 0, 1);
    }
}
