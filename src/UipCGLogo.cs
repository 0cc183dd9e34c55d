/*
 * Logo page that loads its logo set from a prefab under Resources and fades in and out each tick
 * on top of the base logo behaviour. When the base class ends the sequence, it shows the opening
 * page.
 */
using UnityEngine;

[System.Serializable()]
public class UipCGLogo : Logo
{

    private readonly string LOGO_PATH = "TEXTURES/PREFABS/CGLOGO";

    public LogoTex logo;

    protected override void Init()
    {
        GameObject tempObject = Resources.Load(LOGO_PATH, typeof(GameObject)) as GameObject;

        if (tempObject)
            logo = tempObject.GetComponent("LogoTex") as LogoTex;
       
        // If the prefab or its LogoTex component is missing, a message is logged and mLogos keeps
        // its previous value.
        if (logo)
            mLogos = logo.logos;
        else
            Debug.Log("Cant");
    }


    protected override void Tick(float deltaTime)
    {

        base.Tick(deltaTime);

        if (mFadeIn && mAlpha <= 1)
        {
            UiPageAnimation.FadeIn(this, deltaTime);
        }
        else
        {
            mFadeIn = false;
        }

        if (mFadeOut && mAlpha >= 0)
        {
            UiPageAnimation.FadeOut(this, deltaTime);
        }
        else
        {
            mFadeOut = false;
        }
    }

    protected override void EndLogoPage()
    {
        G.UiMgr.GetUiPage("UipOpening").Show();
        Hide();
    }

    public override void Main()
    {
    }
}
