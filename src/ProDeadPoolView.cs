/*
 * Shows captured pieces grouped by FEN character. Each distinct character gets one group object
 * under this transform, created on first use. Every added piece appends an item with its sprite to
 * that group. Clear drops the lookup and destroys all groups.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VelveLia;

public class ProDeadPoolView : MonoBehaviour
{
    public GameObject prefabGroupCollection;
    public GameObject prefabCollectionItem;

    /// <summary>
    /// Maps each FEN character to its group. It stays null until the first group is created.
    /// </summary>
    private Dictionary<char, GameObject> figuresCollection;

    public void Add(UIChessPiece piece)
    {
        Add(piece.PieceModel.GetFenCharacter(), piece.GetComponent<Image>().sprite);
    }

    public void Add(char fenChar, Sprite sprite)
    {
        GameObject parent = CollectionFactory(fenChar);
        AddItem(parent, sprite);
    }

    public void Clear()
    {
        // Nothing has been added yet, so there is nothing to remove.
        if (figuresCollection == null)
            return;

        figuresCollection.Clear();

        foreach (Transform t in transform)
        {
            // Destroy takes effect later in the frame. The dictionary is already cleared, so the
            // next Add creates a fresh group.
            Destroy(t.gameObject);
        }
    }

    protected GameObject AddGroup(char fenChar)
    {
        GameObject tmp = Instantiate(prefabGroupCollection, transform, false);
        if (figuresCollection == null)
            figuresCollection = new Dictionary<char, GameObject>();
        figuresCollection.Add(fenChar, tmp);
        return tmp;
    }

    protected GameObject AddItem(GameObject collection, Sprite sprite)
    {
        GameObject item = Instantiate(prefabCollectionItem, collection.transform, false);
        var image = item.GetComponentInChildren<Image>();
        image.sprite = sprite;
        return item;
    }

    protected GameObject CollectionFactory(char fenChar)
    {
        // Keys are case-sensitive, so white (uppercase) and black (lowercase) pieces of the same
        // kind form separate groups.
        if (figuresCollection == null || !figuresCollection.ContainsKey(fenChar))
            return AddGroup(fenChar);
        return figuresCollection[fenChar];
    }
}
