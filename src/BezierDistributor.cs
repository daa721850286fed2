using UnityEngine;

[RequireComponent(typeof(BezierSpline))]
public class BezierDistributor : MonoBehaviour
{
    public int Number;
    [Range(0.0f, 1.0f)] public float DistributionStart;
    [Range(0.0f, 1.0f)] public float DistributionEnd = 1.0f;
    public bool AlignToPath;

    private BezierSpline mBezierSpline;

    private void Awake()
    {
        mBezierSpline = this.GetComponentWithAssert<BezierSpline>();
        Distribute();
    }

    public float GetItemPathProgress(int index)
    {
        if (Number <= 1)
        {
            return DistributionStart + (DistributionEnd - DistributionStart) * 0.5f;
        }

        return DistributionStart + (DistributionEnd - DistributionStart) * index / (Number - 1);
    }

    public void Distribute()
    {
        if (mBezierSpline == null || mBezierSpline.CurveCount == 0) return;

        int count = Mathf.Min(Number, transform.childCount);
        for (int i = 0; i < count; ++i)
        {
            float t = mBezierSpline.GetLinearTForProgress(GetItemPathProgress(i));
            Transform item = transform.GetChild(i);
            item.position = mBezierSpline.GetPoint(t);
            if (AlignToPath)
            {
                item.rotation = Quaternion.LookRotation(mBezierSpline.GetDirection(t));
            }
        }
    }
}
