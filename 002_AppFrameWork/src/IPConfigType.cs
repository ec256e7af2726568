/*
 * IP configuration choices: default, static, or not yet set.
 */
namespace AppFrameWork
{
    public enum IPConfigType
    {
        Default,
        Static,
        Not_Set
    }
}
