/*
 * Merges a prefab's own lightmap textures into the scene's global lightmap array when the prefab
 * wakes, then remaps its child renderers to the slots it used. Free slots (entries with no far
 * texture) are reused first, and new entries are appended for the rest. UnloadLightmaps later
 * clears only the slots that were recorded.
 */
using UnityEngine;

public class PrefabLightmap : MonoBehaviour {
    public Texture2D[] lightmaps;

    int[] lightmapSlots;

    void Awake() {
        LoadLightmaps();
    }

    void OnDestroy() {
    }

    public void LoadLightmaps() {
        if (lightmaps.Length == 0) {
            return;
        }

        //  Find current lightmaps and consume slots.
        LightmapData[] originalLightmaps = LightmapSettings.lightmaps;
        var usedSlots = 0;
        // lightmapSlots[i] is the global index that receives lightmaps[i]. It is kept so that the
        // renderers and UnloadLightmaps can find the same slots.
        lightmapSlots = new int[lightmaps.Length];
        for (var i = 0; i < originalLightmaps.Length; i++) {
            if (originalLightmaps[i].lightmapFar == null) {
                lightmapSlots[usedSlots++] = i;
                if (usedSlots == lightmapSlots.Length) {
                    break;
                }
            }
        }

        //  If we didn't have open slots, create some new ones.
        int newSlots = lightmaps.Length - usedSlots;
        for (var i = 0; i < newSlots; i++) {
            // Example: with 3 scene lightmaps, one of them free at index 1, and 2 prefab textures,
            // the slots become 1 and 3 and the array grows to 4.
            lightmapSlots[usedSlots++] = originalLightmaps.Length + i;
        }

        //  If we needed to create some new lightmaps, make a new array.
        LightmapData[] combinedLightmaps = new LightmapData[originalLightmaps.Length + newSlots];
        for (var i = 0; i < originalLightmaps.Length; i++) {
            combinedLightmaps[i] = originalLightmaps[i];
        }
        for (var i = 0; i < newSlots; i++) {
            combinedLightmaps[originalLightmaps.Length + i] = new LightmapData();
        }

        //  Insert new lightmaps into slots.
        for (var i = 0; i < lightmaps.Length; i++) {
            combinedLightmaps[lightmapSlots[i]].lightmapFar = lightmaps[i];
        }

        //  Apply final array.
        LightmapSettings.lightmaps = combinedLightmaps;

        //  Update renderer indices to match new slots.
        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>(true);
        for (var i = 0; i < renderers.Length; i++) {
            if (renderers[i].lightmapIndex >= 0) {
                // A renderer's baked index is read as an index into the prefab's own lightmaps
                // array, so it must be below lightmaps.Length. Negative indices mean the renderer
                // is not lightmapped, and those are left alone.
                renderers[i].lightmapIndex = lightmapSlots[renderers[i].lightmapIndex];
            }
        }
    }

    public void UnloadLightmaps() {
        if (lightmapSlots == null) {
            return;
        }

        LightmapData[] lightmaps = new LightmapData[LightmapSettings.lightmaps.Length];
        for (var i = 0; i < lightmaps.Length; i++) {
            lightmaps[i] = LightmapSettings.lightmaps[i];
        }
        for (var i = 0; i < lightmapSlots.Length; i++) {
            lightmaps[lightmapSlots[i]].lightmapFar = null;
        }

        LightmapSettings.lightmaps = lightmaps;
    }
}
