/*
 * Keeps a global, static lookup from string keys to scene objects, plus a second dictionary for
 * keys that map to arrays of objects. fillEmptyDictionary registers the keys with null values.
 * refillDictionary searches the current scene and either stores each found object or removes its
 * key. ChangeCharacter updates only the player entry, and EmptyDictionary clears both
 * dictionaries. Dictionary.Add throws on a duplicate key, so fillEmptyDictionary can run only once
 * between clears.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Bibliotheque //bibliothèque
{
    /// <summary>
    /// Single-object entries. Reading a key that refillDictionary removed through the indexer
    /// throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<string, GameObject> bibliotheque = new Dictionary<string, GameObject>();
    /// <summary>
    /// Array entries, filled by tag lookups.
    /// </summary>
    public static Dictionary<string, GameObject[]> bibliothequeTab = new Dictionary<string, GameObject[]>();

    //remplissage initial du dictionnaire
    public static void fillEmptyDictionary()
    {
        // Every value starts as null. refillDictionary never touches "tabGoals", "HSController",
        // "enemy1", "trogoglux", "tracker", "score" or "jingle".
        bibliotheque.Add("character", null);
        bibliotheque.Add("gameController", null);
        bibliotheque.Add("RotationController", null);
        bibliotheque.Add("tabGoals", null);
        bibliotheque.Add("HSController", null);
        bibliotheque.Add("enemy1", null);
        bibliotheque.Add("enemy2", null);
        bibliotheque.Add("hoops", null);
        bibliotheque.Add("megamolons", null);
        bibliotheque.Add("cythoteks", null);
        bibliotheque.Add("babidabouwis", null);
        bibliotheque.Add("rouxbots", null);
        bibliotheque.Add("trogoglux", null);
        bibliotheque.Add("movings", null);
        bibliotheque.Add("spawners", null);
        bibliotheque.Add("obstacles", null);
        bibliotheque.Add("traversable", null);
        bibliotheque.Add("decors", null);
        bibliotheque.Add("fissures", null);
        bibliotheque.Add("level", null);
        bibliotheque.Add("missiles", null);
        bibliotheque.Add("projectiles", null);
        bibliotheque.Add("missileLaunchers", null);
        bibliotheque.Add("tracker", null);
        bibliotheque.Add("score", null);
        bibliotheque.Add("jingle",null);
        bibliotheque.Add("actionManager", null);
        bibliotheque.Add("cinematicScripts", null);
        bibliotheque.Add("soundScript", null);

        bibliothequeTab.Add("bumpers", null);
        bibliothequeTab.Add("blocs", null);
}

    //mise a jour de la bibliothèque
    public static void refillDictionary()
    {
        //recuperation des objets de la scene et remplissage du dictionnaire.

        if (GameObject.FindWithTag("Player") == null)
        {
            // A missing object shows up as an absent key rather than a null value. Remove on a key
            // that is already absent just returns false.
            bibliotheque.Remove("character");
        } else
        {
            // The indexer adds the key back if an earlier refill removed it, or overwrites the old
            // reference.
            bibliotheque["character"] = GameObject.FindWithTag("Player");
        }

        if (GameObject.FindWithTag("GameController") == null)
        {
            bibliotheque.Remove("gameController");
        }
        else
        {
            // Presence is tested by the GameController tag, but the stored object is the one found
            // by the name GameController.
            bibliotheque["gameController"] = GameObject.Find("GameController");
        }

        // Each lookup runs twice, once for the test and once for the value; GameObject.Find
        // returns only active objects.
        if (GameObject.Find("RotationController") == null)
        {
            // Keys are case-sensitive, so this lowercase entry is separate from the
            // "RotationController" key registered in fillEmptyDictionary.
            bibliotheque.Remove("rotationController");
        }
        else
        {
            bibliotheque["rotationController"] = GameObject.Find("RotationController");
        }

        if (GameObject.Find("Category2") == null)
        {
            bibliotheque.Remove("enemy2");
        }
        else
        {
            // The enemy2 entry holds the object named Category2.
            bibliotheque["enemy2"] = GameObject.Find("Category2");
        }

        if (GameObject.Find("Hoops") == null)
        {
            bibliotheque.Remove("hoops");
        }
        else
        {
            bibliotheque["hoops"] = GameObject.Find("Hoops");
        }

        if (GameObject.Find("Megamolons") == null)
        {
            bibliotheque.Remove("megamolons");
        }
        else
        {
            bibliotheque["megamolons"] = GameObject.Find("Megamolons");
        }

        if (GameObject.Find("Cythoteks") == null)
        {
            bibliotheque.Remove("cythoteks");
        }
        else
        {
            bibliotheque["cythoteks"] = GameObject.Find("Cythoteks");
        }

        if (GameObject.Find("Babidabouwis") == null)
        {
            bibliotheque.Remove("babidabouwis");
        }
        else
        {
            bibliotheque["babidabouwis"] = GameObject.Find("Babidabouwis");
        }

        if (GameObject.Find("Rouxbots") == null)
        {
            bibliotheque.Remove("rouxbots");
        }
        else
        {
            bibliotheque["rouxbots"] = GameObject.Find("Rouxbots");
        }


        // FindGameObjectsWithTag returns an empty array, not null, when nothing has the tag, so
        // this stores an empty array in that case.
        if (GameObject.FindGameObjectsWithTag("Bumper") == null)
        {
            bibliotheque.Remove("bumpers");
        }
        else
        {
            bibliothequeTab["bumpers"] = GameObject.FindGameObjectsWithTag("Bumper");
        }

        if (GameObject.Find("Spawners") == null)
        {
            bibliotheque.Remove("spawners");
        }
        else
        {
            bibliotheque["spawners"] = GameObject.Find("Spawners");
        }

        if (GameObject.Find("Obstacles") == null)
        {
            bibliotheque.Remove("obstacles");
        }
        else
        {
            bibliotheque["obstacles"] = GameObject.Find("Obstacles");
        }

        if (GameObject.Find("Movings") == null)
        {
            bibliotheque.Remove("movings");
        }
        else
        {
            bibliotheque["movings"] = GameObject.Find("Movings");
        }

        if (GameObject.Find("Traversable") == null)
        {
            bibliotheque.Remove("traversable");
        }
        else
        {
            bibliotheque["traversable"] = GameObject.Find("Traversable");
        }

        if (GameObject.Find("ParallaxDecors") == null)
        {
            bibliotheque.Remove("decors");
        }
        else
        {
            // The decors entry holds the object named ParallaxDecors.
            bibliotheque["decors"] = GameObject.Find("ParallaxDecors");
        }

        if (GameObject.Find("Fissures") == null)
        {
            bibliotheque.Remove("fissures");
        }
        else
        {
            bibliotheque["fissures"] = GameObject.Find("Fissures");
        }

        if (GameObject.FindWithTag("Level") == null)
        {
            bibliotheque.Remove("level");
        }
        else
        {
            // As with the game controller, presence is tested by tag while the stored object is
            // looked up by name.
            bibliotheque["level"] = GameObject.Find("Level");
        }

        if (GameObject.Find("Missiles") == null)
        {
            bibliotheque.Remove("missiles");
        }
        else
        {
            bibliotheque["missiles"] = GameObject.Find("Missiles");
        }

        if (GameObject.Find("Projectiles") == null)
        {
            bibliotheque.Remove("projectiles");
        }
        else
        {
            bibliotheque["projectiles"] = GameObject.Find("Projectiles");
        }

        if (GameObject.Find("MissileLaunchers") == null)
        {
            bibliotheque.Remove("missileLaunchers");
        }
        else
        {
            bibliotheque["missileLaunchers"] = GameObject.Find("MissileLaunchers");
        }

        if (GameObject.Find("ActionManager") == null)
        {
            bibliotheque.Remove("actionManager");
        }
        else
        {
            bibliotheque["actionManager"] = GameObject.Find("ActionManager");
        }

        if (GameObject.Find("CinematicScripts") == null)
        {
            bibliotheque.Remove("cinematicScripts");
        }
        else
        {
            bibliotheque["cinematicScripts"] = GameObject.Find("CinematicScripts");
        }

        if (GameObject.Find("SoundScript") == null)
        {
            bibliotheque.Remove("soundScript");
        }
        else
        {
            bibliotheque["soundScript"] = GameObject.Find("SoundScript");
        }


        if (GameObject.FindGameObjectsWithTag("Blocs") == null)
        {
            bibliotheque.Remove("blocs");
        }
        else
        {
            bibliothequeTab["blocs"] = GameObject.FindGameObjectsWithTag("Blocs");
        }


        // Logs the active scene's name once the refresh is done.
        Debug.Log("Level start : " + SceneManager.GetActiveScene().name);
    }

    //changement du personnage principal (en jeu)
    public static void ChangeCharacter()
    {
        // If no object has the Player tag, the previous character entry stays unchanged.
        if (GameObject.FindWithTag("Player") != null)
        {
            bibliotheque["character"] = GameObject.FindWithTag("Player");
        }
    }

    //vide le dictionnaire
    public static void EmptyDictionary()
    {
        // Clearing both dictionaries lets fillEmptyDictionary run again without duplicate-key
        // exceptions.
        bibliotheque.Clear();
        bibliothequeTab.Clear();
    }
}
