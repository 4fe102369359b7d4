/*
 * Holds per-piece puzzle state as plain properties: a game object reference, a colour, and chain
 * and hide flags. Setting Color to 0 stores a random colour from 1 to 6 instead, because
 * Random.Range with ints excludes the upper bound.
 */
using UnityEngine;

public class Pazzle : MonoBehaviour
{
    GameObject pazzle_objeclt;

    #region PROPERTY
    /// <summary>
    /// pazzle nameの取得、設定
    /// </summary>
    public string Name
    {
        // Backed by the inherited object name, so setting Name renames the game object.
        get { return name; }

        set { name = value; }
    }

    /// <summary>
    /// pazzleゲームオブジェクトの取得、設定
    /// </summary>
    public GameObject Objecet
    {
        get { return pazzle_objeclt; }

        set { pazzle_objeclt = value; }
    }

    int color;
    /// <summary>
    /// 色の取得、設定
    /// </summary>
    public int Color
    {
        get { return color; }

        set { 
            if(value == 0)
            {
                value = Random.Range(1, 7);
            }
            color = value; 
        }
    }

    bool chain;
    /// <summary>
    /// chainかの判断の取得、設定
    /// </summary>
    public bool Chain
    {
        get { return chain; }

        set { chain = value; }
    }

    bool hide;
    /// <summary>
    /// hiddenかの判断の取得、設定
    /// </summary>
    public bool Hide
    {
        get { return hide; }

        set { hide = value; }
    }

    #endregion

}
