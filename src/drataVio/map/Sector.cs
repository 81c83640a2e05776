/*
 * Colours a sector mesh by pointing its first material slot at a shared material of matching
 * colour, or at a private material copy when none matches.
 */
using drataVio.core;
using UnityEngine;

namespace drataVio.map
{
  public class Sector : MonoBehaviour
  {
    public MeshRenderer mesh;
    public Material[] sharedMaterials;

    Material _exclusiveMaterial; // 如果color不適用共用材質時使用

    void SharedOrExclusiveColor(Color color)
    {
      foreach (var mat in sharedMaterials)
      {
        if (!mat.color.RoughlyEquals(color))
        {
          continue;
        }

        // The renderer hands back a copy of its material array, so the edited array must be
        // assigned back to take effect.
        var arrMats = mesh.sharedMaterials;

        arrMats[0] = mat;

        mesh.sharedMaterials = arrMats;

        return;
      }

      if (_exclusiveMaterial == null)
      {
        _exclusiveMaterial = new Material(mesh.sharedMaterials[0]);
      }

      _exclusiveMaterial.color = color;

      var arrMats2 = mesh.sharedMaterials;

      arrMats2[0] = _exclusiveMaterial;

      mesh.sharedMaterials = arrMats2;
    }

    public void SetColor(Color color)
    {
      SharedOrExclusiveColor(color);
    }
  }
}
