using UnityEngine;

public class AISharedMat : MonoBehaviour
{
   public SkinnedMeshRenderer ThisSkin; 
   public MeshRenderer ThisMesh; 
    public Material ThisMat;
    /// <summary>
    /// Runs when inspector values change. Uses sharedMaterial so no per-renderer copy is made.
    /// ThisMesh, when set, is used whenever ThisSkin is unset.
    /// </summary>
    void OnValidate()
    {
        if(ThisSkin){
            ThisSkin.sharedMaterial = ThisMat;
        }else if(ThisMesh){
            ThisMesh.sharedMaterial = ThisMat;   
        }
        
    }
}
