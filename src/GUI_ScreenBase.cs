/*
 * Base for the GUI screens: it instantiates the screen prefab into goConcreteGui and shows or
 * hides it by switching its whole hierarchy on or off. init must run before Show, Hide, getGui or
 * SetPosition, which all use goConcreteGui. init and Show are not virtual, so a call made through
 * a GUI_ScreenBase reference runs these versions even when a subclass declares its own.
 */
using UnityEngine;

public class GUI_ScreenBase : MonoBehaviour
{
	public GameObject goGuiPrefab;
	protected GameObject goConcreteGui;
	
    private void Start ()
    {
    }
    
    private void Update ()
    {
    }
    public void init()
    {
		if (goGuiPrefab != null)
		{
			goConcreteGui = Instantiate(goGuiPrefab) as GameObject;
		}
        else
        {
            Debug.LogError("GUI not setup");
        }
    }
	
	public void setCameraForUI(GameObject _go)
    {
        // Walks up from the given object to the first Camera and gives it to the UIAnchor of every
        // object tagged "anchor"; the camera is null when no ancestor has one.
        Camera cam = findGuiCam(_go.transform);
        GameObject[] goArr = GameObject.FindGameObjectsWithTag("anchor");
        UIAnchor uiAnchor = null;
        for (int i = 0; i < goArr.Length; i++)
        {
            uiAnchor = null;
            uiAnchor = goArr[i].GetComponent<UIAnchor>();
            uiAnchor.uiCamera = cam;
        }
    }
    
    public void Show()
    {
		goConcreteGui.transform.localScale = Vector3.one;
        activeChild(goConcreteGui, true);
    }
    

    public void Hide()
    {
        goConcreteGui.transform.localScale = Vector3.one;
        activeChild(goConcreteGui, false);
    }
    public GameObject getGui()
    {
        return goConcreteGui;
    }

    private Camera findGuiCam(Transform trs)
    {
        if (trs != null)
        {
            Camera toReturn = null;
            toReturn = trs.GetComponent<Camera>();
            if (toReturn != null)
            {
                return toReturn;
            }
            else
            {
                return findGuiCam(trs.parent);
            }
        }
        return null;
    }
    
    /// <summary>
    /// Depth-first: every descendant is switched before the object itself.
    /// </summary>
    public void activeChild(GameObject _goObj, bool _bActive)
    {
        Transform trsObj = _goObj.transform;
        foreach (Transform child in trsObj)
        {
            activeChild(child.gameObject, _bActive);
        }
        NGUITools.SetActive(_goObj, _bActive);
    }
	
	public void SetPosition(Vector3 _position)
	{
		goConcreteGui.transform.position = _position;
	}
}
