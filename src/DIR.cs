/// <summary>
/// Four directions; mEaster sets only 左 and 右, from horizontal movement.
/// </summary>
public enum DIR
{
    上,
    左,
    下,
    右
};
