/*
 * Recolours a CanvasRenderer as this object gains or loses EventSystem selection, using
 * selectedColor on select and normalColor on deselect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TSSelectionColourer : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public CanvasRenderer selectionObject;
    public Color normalColor = Color.blue;
    public Color selectedColor = Color.blue;

    public void OnSelect(BaseEventData eventData) {

        // With no renderer assigned, selection changes are ignored.
        if (!selectionObject) { return; }

        selectionObject.SetColor(selectedColor);
    }

    public void OnDeselect(BaseEventData eventData) {

        if (!selectionObject) { return; }

        selectionObject.SetColor(normalColor);
    }

}
