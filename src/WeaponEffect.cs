/*
 * Dresses a weapon in visual effects that scale with its level. Both Build overloads first hide
 * the glow, star and lightning particle systems and set the weapon's emission brightness. They
 * then switch effects back on from levels 4, 7 and 10, emitting from the weapon's mesh. The
 * overloads differ only in where that mesh and material come from.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponEffect : MonoBehaviour
{
    [SerializeField] private ParticleSystem glow;

    [SerializeField] private ParticleSystemRenderer glowRenderer;

    [SerializeField] private ParticleSystem star;

    [SerializeField] private ParticleSystem lightning;

    /// <summary>
    /// Emission brightness (the HSV value) indexed by the level capped at 3: level 0 gives 50/255
    /// and any level of 3 or more gives 150/255.
    /// </summary>
    private List<float> colorValueList = new List<float> { 50f / 255, 50f / 255, 100f / 255, 150f / 255 };
    /// <summary>
    /// Glow emission rates for levels 4, 5, and 6 or higher.
    /// </summary>
    private List<float> glowValueList = new List<float> { 10f, 20f, 40f };
    /// <summary>
    /// Star start sizes for levels 7, 8, and 9 or higher.
    /// </summary>
    private List<float> starValueList = new List<float> { 0.05f, 0.1f, 0.15f };

    /// <summary>
    /// Module structs are views onto their particle system, so setting a property on a held copy
    /// changes the system itself.
    /// </summary>
    private ParticleSystem.EmissionModule glowEmissionModule;
    private ParticleSystem.ShapeModule glowShapeModule;
    private ParticleSystem.MainModule starMainModule;
    private ParticleSystem.ShapeModule starShapeModule;
    private ParticleSystem.ShapeModule lightningShapeModule;

    public void Build(GameObject weapon, int weaponLevel)
    {
        glow.gameObject.SetActive(false);
        star.gameObject.SetActive(false);
        lightning.gameObject.SetActive(false);

        // Reading MeshFilter.mesh and renderer.material gives this object its own instances, so
        // other objects that share the assets are unaffected.
        var mesh = weapon.GetComponent<MeshFilter>().mesh;

        // Only the value of the emission color changes and hue and saturation are kept; a negative
        // level leaves the color unchanged and every effect off.
        if (weaponLevel >= 0)
        {
            var weaponRenderer = weapon.GetComponent<MeshRenderer>();

            var hsv = new float[3];
            Color.RGBToHSV(weaponRenderer.material.GetColor("_EmissionColor"), out hsv[0], out hsv[1], out hsv[2]);

            weaponRenderer.material.SetColor("_EmissionColor",
                Color.HSVToRGB(hsv[0], hsv[1], colorValueList[weaponLevel >= 3 ? 3 : weaponLevel]));
        }

        if (weaponLevel >= 4)
        {
            glow.gameObject.SetActive(true);

            glowEmissionModule = glow.emission;
            glowEmissionModule.rateOverTime = glowValueList[weaponLevel - 4 >= 2 ? 2 : weaponLevel - 4];

            glowRenderer.mesh = mesh;
        }

        if (weaponLevel >= 7)
        {
            star.gameObject.SetActive(true);

            starMainModule = star.main;
            starMainModule.startSize = starValueList[weaponLevel - 7 >= 2 ? 2 : weaponLevel - 7];

            starShapeModule = star.shape;
            starShapeModule.mesh = mesh;
        }

        // Lightning appears only at exactly level 10; a level of 11 or more gets glow and stars
        // but no lightning.
        if (weaponLevel == 10)
        {
            lightning.gameObject.SetActive(true);

            lightningShapeModule = lightning.shape;
            lightningShapeModule.mesh = mesh;
        }
    }

    public void Build(SkinnedMeshRenderer weapon, int weaponLevel)
    {
        glow.gameObject.SetActive(false);
        star.gameObject.SetActive(false);
        lightning.gameObject.SetActive(false);

        // This overload emits from the shared mesh asset rather than from a per-object instance.
        var mesh = weapon.sharedMesh;

        if (weaponLevel >= 0)
        {
            var hsv = new float[3];
            Color.RGBToHSV(weapon.material.GetColor("_EmissionColor"), out hsv[0], out hsv[1], out hsv[2]);

            weapon.material.SetColor("_EmissionColor",
                Color.HSVToRGB(hsv[0], hsv[1], colorValueList[weaponLevel >= 3 ? 3 : weaponLevel]));
        }

        if (weaponLevel >= 4)
        {
            glow.gameObject.SetActive(true);

            glowEmissionModule = glow.emission;
            glowEmissionModule.rateOverTime = glowValueList[weaponLevel - 4 >= 2 ? 2 : weaponLevel - 4];

            glowRenderer.mesh = mesh;
        }

        if (weaponLevel >= 7)
        {
            star.gameObject.SetActive(true);

            starMainModule = star.main;
            starMainModule.startSize = starValueList[weaponLevel - 7 >= 2 ? 2 : weaponLevel - 7];

            starShapeModule = star.shape;
            starShapeModule.mesh = mesh;
        }

        if (weaponLevel == 10)
        {
            lightning.gameObject.SetActive(true);

            lightningShapeModule = lightning.shape;
            lightningShapeModule.mesh = mesh;
        }
    }
}
