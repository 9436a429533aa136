/*
 * Tags a scene object with a free text name, which defaults to NOT_DEFINED.
 */
namespace Solvedor {
	[System.Serializable]
	public class Tagger : UnityEngine.MonoBehaviour
	{
		public string specialName = "NOT_DEFINED" ;
	}
}
