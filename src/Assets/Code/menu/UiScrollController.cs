using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UiScrollController : MonoBehaviour
{
    public Vector2 ScrollClamp = new Vector2(0f, 1f);

    private ScrollRect mScrollRect;
    private GameObject mSelectedObject;

    void Awake()
    {
        mScrollRect = GetComponentInParent<ScrollRect>();
    }

    void LateUpdate()
    {
        EventSystem eventSystem = EventSystem.current;
        if (!eventSystem || !mScrollRect || !mScrollRect.content)
        {
            return;
        }

        GameObject selected = eventSystem.currentSelectedGameObject;
        if (selected && selected != mSelectedObject && selected.transform.IsChildOf(mScrollRect.content))
        {
            OverrideSelectedObject(selected);
        }
    }

    public void OverrideSelectedObject(GameObject selectedObject)
    {
        mSelectedObject = selectedObject;
        if (mSelectedObject && mScrollRect && mScrollRect.content)
        {
            mScrollRect.normalizedPosition = GetScrollToSelectedCenter(mSelectedObject.transform.position, ScrollClamp);
        }
    }

    public Vector2 GetScrollToSelectedCenter(Vector3 selectedWorldPosition, Vector2 clamp)
    {
        RectTransform view = mScrollRect.viewport ? mScrollRect.viewport : mScrollRect.transform as RectTransform;
        RectTransform content = mScrollRect.content;

        Vector3[] corners = new Vector3[4];
        content.GetWorldCorners(corners);
        Vector3 contentMin = view.InverseTransformPoint(corners[0]);
        Vector3 contentMax = contentMin;
        for (int i = 1; i < corners.Length; i++)
        {
            Vector3 corner = view.InverseTransformPoint(corners[i]);
            contentMin = Vector3.Min(contentMin, corner);
            contentMax = Vector3.Max(contentMax, corner);
        }

        Vector3 selected = view.InverseTransformPoint(selectedWorldPosition);
        Vector2 viewSize = view.rect.size;
        Vector2 normalised = mScrollRect.normalizedPosition;

        for (int axis = 0; axis < 2; axis++)
        {
            float hidden = (contentMax[axis] - contentMin[axis]) - viewSize[axis];
            if (hidden > 0f)
            {
                float offset = (selected[axis] - contentMin[axis]) - (viewSize[axis] * 0.5f);
                normalised[axis] = Mathf.Clamp(offset / hidden, clamp.x, clamp.y);
            }
        }

        return normalised;
    }
}
