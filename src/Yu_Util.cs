using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Yu_Util
{
    /// <summary>
    /// True when a shown UI element lies under the screen position.
    /// </summary>
    public static bool IsPointerOverGameObject(Vector3 screenPosition)
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = screenPosition;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        return results.Count > 0;
    }
}
