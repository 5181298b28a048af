/*
 * Holds one user record: three position floats and a name.
 */
using UnityEngine;

public class UserData
{
    public DemoData _iUser;

    public struct DemoData
    {
        public float x;
        public float y;
        public float z;
        public string name;
    }
}
