/*
 * Logo page that loads its logo set from the prefab at IPAD_PATH under Resources. When the base
 * class ends the sequence, it shows the CG logo page and hides itself.
 */
using UnityEngine;

[System.Serializable()]
public class UipSolnenoLogo : Logo
{
    private readonly string IPAD_PATH = "TEXTURES/PREFABS/IPAD_LOGO";

    private readonly string IPHONE_PATH = "TEXTURES/PREFABS/IPHONE_LOGO";

    public LogoTex logo;

    protected override void Init()
    {
        GameObject tempObject = Resources.Load(IPAD_PATH, typeof(GameObject)) as GameObject;

        if (tempObject)
            logo = tempObject.GetComponent("LogoTex") as LogoTex;
       
        if (logo)
            mLogos = logo.logos;
        else
            Debug.Log("Cant");
    }

    protected override void EndLogoPage()
    {

        G.UiMgr.GetUiPage("UipCGLogo").Show();
        Hide();
    }

    public override void Main()
    {
    }
}
