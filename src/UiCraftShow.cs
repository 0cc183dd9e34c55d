/// <summary>
/// A serializable Unity MonoBehaviour whose only method, Main, does nothing.
/// </summary>
[System.Serializable]
public class UiCraftShow : UnityEngine.MonoBehaviour {
	public virtual void  Main() {
	}
}
