using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Widens this container to fit Child plus 200 units of padding, one second after Start, keeping
/// its own height.
/// </summary>
public class ContainerWiddth : MonoBehaviour
{
    public RectTransform Child;
    private RectTransform rect;

    // Start is called before the first frame update
    void Start()
    {
        rect = GetComponent<RectTransform>();
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        // The resize waits one second because Child.rect read during Start may not yet reflect its
        // final layout.
        yield return new WaitForSeconds(1);
        // Example: a child 1000 wide gives this rect a width of 1200.
        rect.sizeDelta = new Vector2(Child.rect.width + 200, rect.rect.height);
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
