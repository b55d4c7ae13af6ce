/*
 * Preallocates NbElements inactive copies of ElementPrefab under this object in Start and hands
 * them out in first-in, first-out order. InstantiateElement moves the next free element, orients
 * it when a direction is given, activates it and initializes it. Elements come back through
 * RecycleElement, which deactivates and requeues them. When every element is in use, a request is
 * only logged and dropped.
 */
using System.Collections.Generic;
using UnityEngine;

public class FXPoolController : MonoBehaviour
{
    protected Queue<FXElementController> _elements;

    public GameObject ElementPrefab;

    public int NbElements;

    protected virtual void Start()
    {
        GenerateElements();
    }

    /// <summary>
    /// _elements exists only after Start has run GenerateElements.
    /// </summary>
    public void InstantiateElement(Vector3 worldPosition, Vector3? worldDirection = null)
    {
        if (_elements.Count > 0)
        {
            ActivateElement(_elements.Dequeue(), worldPosition, worldDirection);
        }
        else
        {
            Debug.Log("Fx Pool : Not enough elements in queue!");
        }
    }

    public virtual void RecycleElement(FXElementController element)
    {
        element.gameObject.SetActive(false);
        _elements.Enqueue(element);
    }

    protected virtual void ActivateElement(FXElementController element, Vector3 worldPosition, Vector3? worldDirection)
    {
        element.transform.position = worldPosition;
        if (worldDirection.HasValue)
        {
            // worldDirection becomes the element's forward axis.
            element.transform.rotation = Quaternion.LookRotation(worldDirection.Value);
        }
        element.gameObject.SetActive(true);
        element.InitElement(this);
    }

    protected virtual void GenerateElements()
    {
        _elements = new Queue<FXElementController>();
        for (int i = 0; i < NbElements; i++)
        {
            FXElementController element = Instantiate(ElementPrefab, transform).GetComponent<FXElementController>();
            element.gameObject.SetActive(false);
            _elements.Enqueue(element);
        }
    }
}
