/*
 * Loads checkpoints through the base reader and then converts them into track-local space. Each
 * point is turned 180 degrees about the up axis and then shifted by the negated track position,
 * and each normal is negated. Its own vector parser stores the file's second value in z and the
 * third in y.
 */
using UnityEngine;
using System;

[System.SerializableAttribute]
public class CheckPointElsavexReader : CheckPointReader
{
    public CheckPointElsavexReader()
    {
    }

    public virtual CheckPoint[] Load(string filePath, Transform trackTransform)
    {
        Vector3 trackPos = trackTransform.position;
        Debug.Log(trackPos);
        CheckPoint[] chekpoint = base.Load(filePath);
        if (chekpoint != null && chekpoint.Length > 0)
        {
            // MultiplyPoint3x4 rotates first and translates second: with trackPos (10,0,5), point
            // (2,1,3) becomes (-2,1,-3) and then (-12,1,-8).
            Matrix4x4 trsMatrix = Matrix4x4.TRS(new Vector3() { x = -trackPos.x, y = -trackPos.y, z = -trackPos.z },
                                      Quaternion.AngleAxis(180, Vector3.up),
                                      Vector3.one);
            for (int i = 0; i < chekpoint.Length; ++i)
            {
                chekpoint[i].mPoint = trsMatrix.MultiplyPoint3x4(chekpoint[i].mPoint);
                chekpoint[i].mNormal = -chekpoint[i].mNormal;
            }
        }
        return chekpoint;
    }

    protected override Vector3 ReadVector()
    {
        this.ReadItem();
        Vector3 origin = Vector3.zero;
        this.mItemString = this.mItemString.TrimStart("{"[0]);
        this.mItemString = this.mItemString.TrimEnd("}"[0]);
        string[] rst = this.mItemString.Split(",".ToCharArray());
        if (rst.Length != 3)
            return origin;

        try
        {
            // A parse failure is only logged, so components set before it keep their values and
            // the rest stay zero.
            origin.x = System.Convert.ToSingle(rst[0], System.Globalization.CultureInfo.InvariantCulture);
            origin.z = System.Convert.ToSingle(rst[1], System.Globalization.CultureInfo.InvariantCulture);
            origin.y = System.Convert.ToSingle(rst[2], System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
        return origin;
    }
}
