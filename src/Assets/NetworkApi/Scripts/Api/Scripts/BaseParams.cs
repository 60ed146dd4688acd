namespace Assets.NetworkApi.Scripts.Api.Scripts
{
    /// <summary>
    /// Base of every command's Params; its public fields are the command's JSON data.
    /// </summary>
    public class BaseParams
    {
    }
}
