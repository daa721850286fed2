/*
 * ShaderPropertyID stores Unity's shader property ID as its StringHash hash.
 */
using AK;


public class ScriptUtil
{
}

public class ShaderPropertyID : StringHash
{
    protected override int HashFunction(string hashString)
    {
        return UnityEngine.Shader.PropertyToID(hashString);
    }
}
