/*
 * Looks up per-skin materials and room textures and applies them to characters, the coon, armor
 * and level geometry. SkinManager finds the SkinTexture whose skin equals currentSkin, that entry
 * picks a RoomTexture by level environment, and the RoomTexture picks a texture by room type. Each
 * Change method repeats the lookup on every call, so a change to currentSkin affects only later
 * calls.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RoomTexture
{
    public Texture2D Floor;
    public Texture2D Wall;
    public Texture2D Ceiling;
    public Texture2D Bank;

    /// <summary>
    /// Returns null for any room type other than the four handled here.
    /// </summary>
    public Texture2D GetTexture(RoomType room)
    {
        switch (room)
        {
            case RoomType.FLOOR:
                return Floor;
            case RoomType.WALL:
                return Wall;
            case RoomType.CEILING:
                return Ceiling;
            case RoomType.BANK:
                return Bank;
        }

        return null;
    }
}

[System.Serializable]
public class SkinTexture
{
    public SGSkin skin;
    public Material BrotherSkin;
    public Material SisterSkin;
    public Material DadSkin;
    public Material MomSkin;
    public Material PapySkin;
    public Material GrannySkin;
    public Material SwatSkin;

    public Material FacialSkin;
    public Material CoonSkin;
    public Material ArmorSkin;

    public RoomTexture LibraryTex;
    public RoomTexture KitchenTex;
    public RoomTexture BedRoomTex;
    public RoomTexture BathRoomTex;

    /// <summary>
    /// Returns null for any environment that has no case here.
    /// </summary>
    public RoomTexture GetRoomTexture(LevelEnvironment enviro)
    {
        switch (enviro)
        {
            case LevelEnvironment.Bathroom:
                return BathRoomTex;
            case LevelEnvironment.Bedroom:
                return BedRoomTex;
            case LevelEnvironment.Kitchen:
                return KitchenTex;
            case LevelEnvironment.Library:
                return LibraryTex;
        }
        return null;
    }
}

public class SkinManager : MonoBehaviour
{
    public SGSkin currentSkin;
    public List<SkinTexture> skins;

    /// <summary>
    /// Linear search that returns the first entry whose skin equals currentSkin, or null when none
    /// does. Later entries with the same skin are ignored.
    /// </summary>
    public SkinTexture GetCurrentTexture()
    {
        for (int i = 0; i < skins.Count; i++)
        {
            if (skins[i].skin == currentSkin)
            {
                return skins[i];
            }
        }

        return null;
    }

    public void ChangeCoon(GameObject coon)
    {
        SkinTexture tex = GetCurrentTexture();
        // Only the first SkinnedMeshRenderer found on the coon or its children gets the material.
        SkinnedMeshRenderer rend = coon.GetComponentInChildren<SkinnedMeshRenderer>();
        rend.material = tex.CoonSkin;
    }

    public void ChangeArmor(GameObject armor)
    {
        SkinTexture tex = GetCurrentTexture();
        MeshRenderer rend = armor.GetComponentInChildren<MeshRenderer>();
        rend.material = tex.ArmorSkin;
    }

    /// <summary>
    /// Chooses the material by catcher type from the current skin entry, so currentSkin needs a
    /// matching entry in skins.
    /// </summary>
    public void ChangeSkin(Renderer render, CatcherType catcherType)
    {
        SkinTexture tex = GetCurrentTexture();
        // A renderer on an object named Face gets FacialSkin, whatever the catcher type.
        if (render.gameObject.name == "Face")
        {
            render.material = tex.FacialSkin;
        }
        else
        {
            switch (catcherType)
            {
                case CatcherType.Dad:
                    render.material = tex.DadSkin;
                    break;
                case CatcherType.Mom:
                    render.material = tex.MomSkin;
                    break;
                case CatcherType.Brother:
                    render.material = tex.BrotherSkin;
                    break;
                case CatcherType.Sister:
                    render.material = tex.SisterSkin;
                    break;
                case CatcherType.Papy:
                    render.material = tex.PapySkin;
                    break;
                case CatcherType.Granny:
                    render.material = tex.GrannySkin;
                    break;
                case CatcherType.Swat:
                    render.material = tex.SwatSkin;
                    break;
                // An unhandled catcher type logs an error and leaves the material unchanged.
                default:
                    Debug.LogError("Unkonw behavior");
                    break;
            }
        }
    }

    /// <summary>
    /// materialIndex must fall within the renderer's material slots.
    /// </summary>
    public void ChangeSkinFloor(Renderer render, Level level, int materialIndex)
    {
        SkinTexture tex = GetCurrentTexture();
        RoomTexture roomTex = tex.GetRoomTexture(level.levelEnvironment);

        // Renderer.materials hands back per-renderer instances, so the shared material asset keeps
        // its texture.
        render.materials[materialIndex].mainTexture = roomTex.Floor;
    }

    public void ChangeSkinWall(Renderer render, Level level, int materialIndex)
    {
        SkinTexture tex = GetCurrentTexture();
        RoomTexture roomTex = tex.GetRoomTexture(level.levelEnvironment);

        render.materials[materialIndex].mainTexture = roomTex.Wall;
    }

    public void ChangeSkinUV(Renderer render, Level level)
    {
        SkinTexture tex = GetCurrentTexture();
        RoomTexture roomTex = tex.GetRoomTexture(level.levelEnvironment);

        // The Bank texture always goes to material slot 0 rather than to a caller-given index.
        render.materials[0].mainTexture = roomTex.Bank;
    }

    /// <summary>
    /// Overload that takes the environment directly, for callers with no Level at hand. The Level
    /// overload below resolves the texture the same way from level.levelEnvironment.
    /// </summary>
    public void ChangeSkinElement(Renderer render, LevelEnvironment levelEnviro, int materialIndex, RoomType type)
    {
        SkinTexture tex = GetCurrentTexture();
        RoomTexture roomTex = tex.GetRoomTexture(levelEnviro);

        render.materials[materialIndex].mainTexture = roomTex.GetTexture(type);
    }

    public void ChangeSkinElement(Renderer render, Level level, int materialIndex, RoomType type)
    {
        SkinTexture tex = GetCurrentTexture();
        RoomTexture roomTex = tex.GetRoomTexture(level.levelEnvironment);

        render.materials[materialIndex].mainTexture = roomTex.GetTexture(type);
    }

    /// <summary>
    /// Applies a texture supplied by the caller without consulting the current skin.
    /// </summary>
    public void ChangeSkinElement(Renderer render, int materialIndex, Texture2D texture)
    {
        render.materials[materialIndex].mainTexture = texture;
    }
}
