namespace PrefabEvolution
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using UnityEngine;
	using Object = UnityEngine.Object;

	[Serializable]
    public class ExposedPropertyGroup:BaseExposedData
    {
        private bool	expandedLoaded;
		private bool expanded = true;
        /// <summary>
        /// Static and keyed by Id, so every group with the same Id shares one state.
        /// </summary>
        public static Dictionary<int,bool>	expandedDict = new Dictionary<int, bool>();
		public bool Expanded
		{
			get
            {
                if (!expandedLoaded)
                {
                    // When Id has no entry, expanded keeps its true initializer.
                    bool stored;
                    if (expandedDict.TryGetValue(Id, out stored))
                    {
                        expanded = stored;
                    }
                    expandedLoaded = true;
                }
                return expanded;
            }
			set
			{
				// Compares against the stored state, loading it first if the getter has not run.
				if (value == Expanded) return;
                if (!expandedDict.ContainsKey(Id))
                {
                    expandedDict.Add(Id,true);
                }
                expandedDict[Id] = value;
				expanded = value;
			}
		}
    }
}
