using UnityEngine;

//Classe qui donne la liste des ressource pour spawner les lights
//on aurais pu les mettres dans un tableau de tableau
public class TabLights : MonoBehaviour
{
    //LIGHT BLOC
    public Sprite[] BlocsBords;
    public Sprite[] BlocsTranches;
    public Sprite[] BlocsBouts;
    public Sprite[] BlocsSeuls;
    public Sprite[] BlocsCoins;
    //LIGHT HOOP
    public Sprite[] Coins;
    //LIGHT DECORS
    public Sprite[] Decor1;
    public Sprite[] Decor2;
    public Sprite[] Decor3;
    public Sprite[] Decor4;
    
    //Selon le bloc il retourne la sorte de light adapté
    //Via les type 
    public Sprite[] getTab(int numBloc, int length, int typeLight)
    {
        // Fallback only, returned when typeLight or numBloc match no case; it holds length null
        // entries. For typeLight 0, numBloc 0 to 4 pick bloc sets and 5 picks Coins. For typeLight
        // 1, numBloc 0 to 3 pick Decor1 to Decor4.
        Sprite[] lightMap = new Sprite[length];

        if (typeLight == 0)//bloc
        {
            switch (numBloc)
            {
                case 0:
                    // The component's own array is returned, not a copy, so writing into it
                    // changes the sprites stored on the component.
                    lightMap = BlocsBords;
                    break;
                case 1:
                    lightMap = BlocsTranches;
                    break;
                case 2:
                    lightMap = BlocsBouts;
                    break;
                case 3:
                    lightMap = BlocsSeuls;
                    break;
                case 4:
                    lightMap = BlocsCoins;
                    break;
                case 5:
                    lightMap = Coins;
                    break;
                default:
                    break;
            }
        }
        if (typeLight == 1)//décors
        {
            switch (numBloc)
            {
                case 0:
                    lightMap = Decor1;
                    break;
                case 1:
                    lightMap = Decor2;
                    break;
                case 2:
                    lightMap = Decor3;
                    break;
                case 3:
                    lightMap = Decor4;
                    break;
                default:
                    break;
            }
        }
        return lightMap;
    }
}
