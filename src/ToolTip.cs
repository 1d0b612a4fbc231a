/*
 * setText shows this object and puts the text in its child label; a left-click hides it.
 */
using UnityEngine;

public class ToolTip : MonoBehaviour
{
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            gameObject.SetActive(false);
        }
    }

    public void setText(string text)
    {
        gameObject.SetActive(true);
        transform.FindChild("label").GetComponent<UILabel>().text = text;
    }

}
