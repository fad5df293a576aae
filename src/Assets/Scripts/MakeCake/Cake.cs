/*
 * Holds a cake of layers, each with a colour, a fruit and a cream index (-1 for none), plus a card
 * colour and a top cream index. It mirrors these in PlayerPrefs under keys built from the layer
 * number. Every SetCakeInfo writes the whole cake back, and LoadCake reads it with the same
 * defaults a fresh layer has. It also shows a card picture made from a texture and builds sprite
 * objects for a top cream.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Cake : MonoBehaviour
{
    [Serializable]
    public class CakeLayer
    {
        public int m_Color;
        public int m_Fruit = -1;
        public int m_Buffer = -1;
    }

    public static Color[] s_CakeCardColorList =
    {
        new Color(1f, 1f, 1f), new Color(1f, 0.75f, 0.8f), new Color(0.7f, 0.85f, 1f), new Color(1f, 0.95f, 0.6f)
    };

    /// <summary>
    /// Four layers by default. Save and LoadCake walk this list, so a list of another length set in
    /// the inspector saves and loads that many layers.
    /// </summary>
    public List<CakeLayer> m_CakeList = NewLayers();
    public int m_CardColorIndex;
    public int m_TopBufferIndex;
    public SpriteRenderer m_CardPicture;
    [HideInInspector] public byte[] m_CardData;

    static List<CakeLayer> NewLayers()
    {
        return new List<CakeLayer> { new CakeLayer(), new CakeLayer(), new CakeLayer(), new CakeLayer() };
    }

    public static void ClearSavedCake()
    {
        // Writes four fresh layers (colour 0, fruit and cream -1) plus card colour 0 and top cream
        // 0.
        Save(NewLayers(), 0, 0);
    }

    public void SaveCake()
    {
        Save(m_CakeList, m_CardColorIndex, m_TopBufferIndex);
    }

    static void Save(List<CakeLayer> layers, int cardColorIndex, int topBufferIndex)
    {
        for (int i = 0; i < layers.Count; i++)
        {
            // With four layers the keys run from Cake0_Color to Cake3_Buffer.
            PlayerPrefs.SetInt("Cake" + i + "_Color", layers[i].m_Color);
            PlayerPrefs.SetInt("Cake" + i + "_Fruit", layers[i].m_Fruit);
            PlayerPrefs.SetInt("Cake" + i + "_Buffer", layers[i].m_Buffer);
        }
        PlayerPrefs.SetInt("CakeCardColor", cardColorIndex);
        PlayerPrefs.SetInt("CakeTopBuffer", topBufferIndex);
        PlayerPrefs.Save();
    }

    public void LoadCake()
    {
        for (int i = 0; i < m_CakeList.Count; i++)
        {
            m_CakeList[i].m_Color = PlayerPrefs.GetInt("Cake" + i + "_Color", 0);
            m_CakeList[i].m_Fruit = PlayerPrefs.GetInt("Cake" + i + "_Fruit", -1);
            m_CakeList[i].m_Buffer = PlayerPrefs.GetInt("Cake" + i + "_Buffer", -1);
        }
        m_CardColorIndex = PlayerPrefs.GetInt("CakeCardColor", 0);
        m_TopBufferIndex = PlayerPrefs.GetInt("CakeTopBuffer", 0);
    }

    // type 0 is the layer's colour, 1 its fruit, 2 its cream (buffer).
    public void SetCakeInfo(int cake, int type, int index)
    {
        // Any other type changes nothing but still saves; a cake index out of range throws
        // ArgumentOutOfRangeException.
        if (type == 0)
        {
            m_CakeList[cake].m_Color = index;
        }
        else if (type == 1)
        {
            m_CakeList[cake].m_Fruit = index;
        }
        else if (type == 2)
        {
            m_CakeList[cake].m_Buffer = index;
        }
        SaveCake();
    }

    public void ShowCakeCard(Texture2D tex)
    {
        // The sprite covers the whole texture, with its pivot at the centre.
        m_CardPicture.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        m_CardPicture.gameObject.SetActive(true);
    }

    public void SetCakeCardData(byte[] data)
    {
        m_CardData = data;
    }

    public static Transform CreateTopBuffer(Transform slot, Image icon)
    {
        GameObject topBuffer = new GameObject("TopBuffer");
        topBuffer.AddComponent<SpriteRenderer>().sprite = icon.sprite;
        topBuffer.transform.SetParent(slot, false);
        return topBuffer.transform;
    }
}
