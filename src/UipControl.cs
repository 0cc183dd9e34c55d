/*
 * Driving input page: registers itself as the touch button's listener and forwards slow-down and
 * steering input to the host player from G.PlayerMgr.
 */
using System;
using UnityEngine;


[Serializable]
public class UipControl : UiPage,IUiTouchButtonOnTouch
{
    public UiTouchButton mTouchButton;

    protected override void CreateChild()
    {
        AddControl(mTouchButton);
        mTouchButton.SetNotify(this);
        Hide();
    }

    protected override void Init()
    {
    }

    protected override void OnShow()
    {
   
    }

    protected override void Tick(float deltaTime)
    {
    }

    public virtual void SetSlow(bool bSlow)
    {
        G.PlayerMgr.GetHostPlayer().SetSlow(bSlow);
    }

    public virtual void Turn(int turn)
    {
        G.PlayerMgr.GetHostPlayer().SetHorizontal(turn);
    }

    public override void Main()
    {
    }
}
