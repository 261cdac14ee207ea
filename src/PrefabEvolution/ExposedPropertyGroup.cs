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
                    // When Id has no entry, TryGetValue sets expanded to false. A group that has
                    // never been set reads as collapsed, despite the true initializer.
                    expandedDict.TryGetValue(Id, out expanded);
                    expandedLoaded = true;
                }
                return expanded;
            }
			set
			{
				// Before the getter has run, this compares against the initial true, not the
				// stored state.
				if (value == expanded) return;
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
