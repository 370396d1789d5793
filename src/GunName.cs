public enum GunName
{
}
