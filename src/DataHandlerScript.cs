/*
 * Builds a stats screen from several XML stat files named in _nameFiles. DisplayStats reads each
 * file through DataControl, draws a title for it followed by a row of per-level death and time
 * labels, and adds every level's values into _dicoLevel. DisplayNewTab then rebuilds one row of
 * labels from those totals, sorted by deaths or by time in either direction as the two dropdowns
 * select.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DataHandlerScript : MonoBehaviour
{
    public string[] _nameFiles;
    public Canvas _myCanvas;
    public Text _textName;
    public Text _Othertab;
    public Dropdown _type;
    public Dropdown _ordre;
    // Classe de save beta
    Dictionary<string, DataControl.LevelData> _dicoLevel = new Dictionary<string, DataControl.LevelData>();

    // Use this for initialization
    void Start()
    {
        DisplayStats();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void DisplayStats()
    {
        // Each file is read into DataControl's dictionary and then cleared, so per-file entries
        // never mix; _dicoLevel keeps the running sum. What was loaded before is cleared first, so
        // the first file's title shows that file's levels.
        DataControl.control.CleanDataBeta();
        // A missing file leaves _dicoData empty, so its title is still drawn with no level labels
        // after it.
        for(int i =0;i<_nameFiles.Length; i++)
        {
            // Paths are built from the Data folder, so a name "A" reads Data/dataLevelsA.xml.
            DataControl.control.LoadDataBeta(Application.dataPath + "/Data/dataLevels" + _nameFiles[i] + ".xml");
            GameObject parent = new GameObject(_nameFiles[i]);
            parent.transform.SetParent(_myCanvas.transform);
            Text newTextTittle = parent.AddComponent<Text>();
            //trouver la position en fonction de la position du base text
            newTextTittle.rectTransform.position = new Vector3(_textName.rectTransform.position.x, _textName.rectTransform.position.y - i*1.5f, _textName.rectTransform.position.z);
            newTextTittle.rectTransform.localScale = _textName.rectTransform.localScale;
            RectTransform theRect = newTextTittle.rectTransform;
            theRect.sizeDelta = _textName.rectTransform.sizeDelta;
            newTextTittle.font = _textName.font;
            newTextTittle.fontSize = _textName.fontSize;
            newTextTittle.text = _nameFiles[i];
            int incremente = 1;
            foreach (KeyValuePair<string, DataControl.LevelData> item in DataControl.control._dicoData)
            {
                // Totals start as a blank LevelData, so only Deaths and Time are meaningful in
                // _dicoLevel entries.
                if (!_dicoLevel.ContainsKey(item.Value.name))
                {
                    _dicoLevel.Add(item.Value.name, new DataControl.LevelData());
                }
                _dicoLevel[item.Value.name].Deaths += item.Value.Deaths;
                _dicoLevel[item.Value.name].Time += item.Value.Time;

                GameObject newGO = new GameObject("newGo");
                string colorTextDeath = "<color=#FFFFFF>";
                string colorTextTime = "<color=#FFFFFF>";
                // Values go red above the limits: 6 deaths shows red, 5 stays white, and a time
                // over 60 is red.
                if(item.Value.Deaths > 5)
                {
                    colorTextDeath = "<color=#E80E0E>";
                }
                if(item.Value.Time > 60)
                {
                    colorTextTime = "<color=#E80E0E>";
                }
                newGO.transform.SetParent(_myCanvas.transform);
                Text newText = newGO.AddComponent<Text>();
                //trouver la position en fonction de la position du base text
                newText.rectTransform.position = new Vector3(newTextTittle.rectTransform.position.x + incremente * 2, newTextTittle.rectTransform.position.y + 0.5f);
                newText.rectTransform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                newText.font = Resources.Load<Font>("Fonts/teen");
                newText.resizeTextForBestFit = true;
                newText.fontSize = 60;
                // Time is rounded to two decimals for display, so 42.3456 shows as 42.35.
                newText.text = "<b>" + item.Key +"</b>\n"+colorTextDeath + "Death: " + item.Value.Deaths + "</color>\n"+colorTextTime+ "Time: " + Math.Round(item.Value.Time, 2) + "</color>";
                incremente += 1;
            }
            // Clearing here lets the next iteration's LoadDataBeta actually read its file.
            DataControl.control.CleanDataBeta();
        }
    }

    public void DisplayNewTab()
    {
        // The previous tab is found by name and destroyed before a new one with the same name is
        // made.
        if (GameObject.Find("ParentNewTab") != null)
        {
            Destroy(GameObject.Find("ParentNewTab"));
        }
        GameObject parentTab = new GameObject("ParentNewTab");
        parentTab.transform.parent = _myCanvas.transform;
        // The query is evaluated lazily in the foreach; deaths ascending is the default whenever
        // no override below applies.
        var sortedDict = from level in _dicoLevel
                         orderby level.Value.Deaths
                         select level;
        // _ordre 1 means descending; any other value keeps ascending.
        if(_ordre.value == 1)
        {
            sortedDict = from level in _dicoLevel
                             orderby level.Value.Deaths descending
                             select level;
        }
        // _type 1 switches the sort key to time; any other value keeps deaths.
        if (_type.value == 1)
        {
            if (_ordre.value == 0){
                sortedDict = from level in _dicoLevel
                             orderby level.Value.Time
                             select level;
            }
            if (_ordre.value == 1)
            {
                sortedDict = from level in _dicoLevel
                             orderby level.Value.Time descending
                             select level;
            }
        }

        int incremente = 0;
        foreach (var item in sortedDict)
        {
            GameObject newGO = new GameObject("newGo");
            string colorTextDeath = "<color=#FFFFFF>";
            string colorTextTime = "<color=#FFFFFF>";
            if (item.Value.Deaths > 5)
            {
                colorTextDeath = "<color=#E80E0E>";
            }
            if (item.Value.Time > 60)
            {
                colorTextTime = "<color=#E80E0E>";
            }
            newGO.transform.SetParent(_myCanvas.transform);
            Text newText = newGO.AddComponent<Text>();
            //trouver la position en fonction de la position du base text
            newText.rectTransform.position = new Vector3(_Othertab.rectTransform.position.x + incremente * 2, _Othertab.rectTransform.position.y);
            newText.rectTransform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            newText.font = Resources.Load<Font>("Fonts/teen");
            newText.resizeTextForBestFit = true;
            newText.fontSize = 60;
            newText.text = "<b>" + item.Key + "</b>\n" + colorTextDeath + "Death: " + item.Value.Deaths + "</color>\n" + colorTextTime + "Time: " + Math.Round(item.Value.Time, 2) + "</color>";
            incremente += 1;
            // The label is positioned first and then reparented under the tab root, keeping its
            // world position, so destroying the root removes the whole row.
            newGO.transform.parent = parentTab.transform;
        }
    }

    IEnumerator WaitDisplayStats()
    {
        // Waits one second, then rebuilds the stats.
        yield return new WaitForSeconds(1.0f);
        DisplayStats();
    }
}
