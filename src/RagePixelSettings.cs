/*
 * Serializable animation ranges and sprite cells, plus a settings asset whose clipboard and
 * palette build defaults on first read instead of returning null.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class RagePixelAnimation
{
    public string name;
    public RagePixelSprite.AnimationMode mode;
    public int startIndex;
    public int endIndex;
}

[Serializable]
public class RagePixelCell
{
    /// <summary>
    /// Skipped by serialization, so it is null after loading; both methods below create it on
    /// demand.
    /// </summary>
    [NonSerialized]
    public ArrayList undoHistory;

    public int key;
    public Rect uv;
    public int delay;

    public void ClearUndoHistory()
    {
        if (undoHistory == null)
        {
            undoHistory = new ArrayList();
        }
        else
        {
            undoHistory.Clear();
        }
    }

    public ArrayList GetUndoHistory()
    {
        if (undoHistory == null)
        {
            undoHistory = new ArrayList();
        }
        return undoHistory;
    }
}

public class RagePixelSettings : ScriptableObject
{
    public bool initialSpritesheetGenerated = false;
    public bool showCameraWarnings = true;

	public RagePixelBitmap clipboard
    {
        get
        {
            if (_clipboard == null)
            {
                // An empty 0x0 bitmap, so callers always get an object.
                _clipboard = new RagePixelBitmap(new Color[0], 0, 0);
            }
            return _clipboard;
        }
        set
        {
            _clipboard = value;
        }
    }
    private RagePixelBitmap _clipboard;


    public Color[] palette
    {
        get
        {
            if (_palette == null)
            {
                // Default palette: opaque black and opaque white.
                _palette = new Color[2];
                _palette[0] = new Color(0, 0, 0, 1);
                _palette[1] = new Color(1, 1, 1, 1);
            }
            return _palette;
        }
        set
        {
            _palette = value;
        }
    }
    /// <summary>
    /// Serialized so an assigned palette is saved with the asset; the private _clipboard lacks this
    /// attribute and is not saved.
    /// </summary>
    [SerializeField]
    private Color[] _palette;
}
