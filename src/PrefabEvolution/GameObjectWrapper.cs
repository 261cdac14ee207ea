/*
 * Wraps a GameObject so that its own active flag can be read and set through one property.
 */
using UnityEngine;

namespace PrefabEvolution
{
	public class GameObjectWrapper {	
		public GameObject target;
		
		public GameObjectWrapper(GameObject target){
			this.target = target;
		}
		/// <summary>
		/// Reads activeSelf, so an object under an inactive parent can still report true.
		/// </summary>
		public bool m_IsActive {
			get { return target.activeSelf; }
			set { target.SetActive (value); }
		}
	
	}
}
