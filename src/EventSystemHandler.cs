using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // On any key press the current selection is stored as first selected, so focus returns to
        // that control rather than the initial one.
        if(Input.anyKeyDown)
            GetComponent<EventSystem>().firstSelectedGameObject = EventSystem.current.currentSelectedGameObject;
    }

}
