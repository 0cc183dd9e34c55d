/// <summary>
/// A serializable holder that pairs a GUISkin with a text string.
/// </summary>
[System.Serializable]
public class UiSkinButton {
	//Unity皮肤文件
	public UnityEngine.GUISkin _useGuiSkin;
	//字符串
	public string _text;
	public virtual void  Main() {
	}
}
