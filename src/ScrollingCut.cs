using UnityEngine;

/// <summary>
/// On "ScrollingCut": a scripted scrolling of the main camera towards its targets (_cibles), one
/// after another. Each change of target moves the sequence to its next state.
/// </summary>
public class ScrollingCut : MonoBehaviour
{
    public Transform[] _cibles;
    public float _speed = 5f;

    private int _state = 0;
    private int _numCible = -1;

    void Update()
    {
        if (_numCible >= 0)
        {
            Transform cam = Camera.main.transform;
            Vector3 goal = new Vector3(_cibles[_numCible].position.x, _cibles[_numCible].position.y, cam.position.z);
            cam.position = Vector3.MoveTowards(cam.position, goal, _speed * Time.deltaTime);
        }
    }

    public int GetState()
    {
        return _state;
    }

    public void ChangeCible(int index)
    {
        _numCible = index;
        _state++;
    }
}
