using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SoftMasking
{
    /// <summary>
    /// Combines several replacers into one. Replace asks each in ascending order and returns the
    /// first non-null material, or null if none replaces it.
    /// </summary>
    public class MaterialReplacerChain : IMaterialReplacer
    {

		private readonly List<IMaterialReplacer> _replacers;

		public MaterialReplacerChain (
			IEnumerable<IMaterialReplacer> replacers,
			IMaterialReplacer yetAnother)
		{
			_replacers = replacers.ToList ();
			_replacers.Add (yetAnother);
			Initialize ();
		}

		public int order { get; private set; }
		
		public Material Replace (Material material)
		{
			for (int i = 0; i < _replacers.Count; i++) {
				Material result = _replacers[i].Replace (material);
				if (result != null)
					return result;
			}
			return null;
		}

		private void Initialize()
		{
			// Notice that the priority can be equal in principle.
			_replacers.Sort ((a,b) => a.order.CompareTo (b.order));

			// The chain takes the lowest order among its members. The list is never empty, because
			// the constructor always adds yetAnother.
			order = _replacers[0].order;
		}
    }
}
