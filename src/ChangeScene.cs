/*
 * Leaves the current level for a named scene: it clears checkpoint state, adds the rounded finish
 * time to the active scene's saved data, rebuilds world totals when GameController flags a world's
 * end, then loads the scene. ChangeSceneData routes a cutscene step into the same path.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour {

    private string _name;

    public void ChangeIt (string name) 
    {
        _name = name;

        GameController gc = null;
        // With no GameController, gc stays null and both saved-data updates are skipped, while the
        // reset and the load still run.
        if(GameObject.Find("GameController") != null) gc = GameObject.Find("GameController").GetComponent<GameController>();

        CheckpointController.checkpointControl._checkpoint = false;
        CheckpointController.checkpointControl._deadCheckpoint = false;
        CheckpointController.checkpointControl._numCheckpoint = 0;

        if(gc != null && DataControl.control._dicoData.ContainsKey(SceneManager.GetActiveScene().name)){
            // The time is rounded to two decimals and added to any time already stored, e.g.
            // 12.347 adds 12.35.
            DataControl.control._dicoData[SceneManager.GetActiveScene().name].Time += (float) System.Math.Round(gc._timeFinish, 2);
        }

        // World totals are recomputed from all saved levels of that world each time a world's end
        // is reached.
        if(gc!= null &&gc._endWorld && DataControl.control._dicoWorldData.ContainsKey("World" + gc.numMonde.ToString())){
            // Zeroing first keeps the loop's sums from stacking on old totals; the key for
            // numMonde 2 is "World2".
            DataControl.control._dicoWorldData["World" + gc.numMonde.ToString()].Time = 0;
            DataControl.control._dicoWorldData["World" + gc.numMonde.ToString()].Deaths = 0;
            foreach(KeyValuePair<string,DataControl.LevelData> data in DataControl.control._dicoData) 
            {
                if(data.Value.numWorld == gc.numMonde){
                    DataControl.control._dicoWorldData["World" + gc.numMonde.ToString()].Time += data.Value.Time;
                    DataControl.control._dicoWorldData["World" + gc.numMonde.ToString()].Deaths += data.Value.Deaths;
                }
            }
        }

        TryAgainScript.instance.setDeadFalse2();
        SceneManager.LoadScene(_name);
    }

    [System.Serializable]
    public class ChangeSceneData : ActionCinematic
    {
        public ChangeSceneData(int numCutscene = 0) : base(0)
        {
            _numCutscene = numCutscene;
        }
        public string _nameScene;
        public override void Launch()
        {
            // Calls ChangeIt on the ChangeScene component registered under "cinematicScripts", not
            // on this object.
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ChangeScene>().ChangeIt(_nameScene);
        }
    }
}
