// Stand-in for the PrefabEvolution asset's exposed-data base: an id.
using System;

namespace PrefabEvolution {
	[Serializable]
	public class BaseExposedData {
		public int Id;
	}
}
