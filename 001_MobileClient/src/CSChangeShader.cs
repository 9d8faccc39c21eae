/*
 * At start, swaps the renderer material's shader, preferring a shader found by name over the
 * assigned reference; if neither is set, nothing changes.
 */
using UnityEngine;

public class CSChangeShader : MonoBehaviour {


    //主要用在图集上（现有图集中有的用standerd shader）
    public Shader shaderToChange;

    public string sShaderName;


	void Start () {

        //因为在Inspector中实际上无法修改ShaderName（用着不方便），所以写了该string类型
        if (!string.IsNullOrEmpty(sShaderName))
        {
            // Reading renderer.material gives this renderer its own material copy, so the change
            // affects no other renderer.
            renderer.material.shader = Shader.Find(sShaderName);
            return;
        }

        if (shaderToChange != null)
        {
            renderer.material.shader = shaderToChange;
            return;
        }
		
	}
	
	
}
