/*
 * Loads progress, then sound settings, then the per-level stats from dataLevels.xml through the
 * two singletons.
 */
using UnityEngine;

public class LoadingScript : MonoBehaviour
{
	void Start()
	{
        // chargement des data.dat et dataLevels.xml
        DataControl.control.Load();
        SoundControl.control.Load();
        DataControl.control.LoadDataBeta(Application.dataPath + "/dataLevels.xml");
    }
}
