/// <summary>
/// Two enums: DCAccountType, from Anonymous to ten numbered types, and DCGender, defaulting to
/// Unknown.
/// </summary>
public enum DCAccountType
{
  Anonymous,
  Registered,
  SianWeibo,
  QQ,
  TencentWeibo,
  ND91,
  Type1,
  Type2,
  Type3,
  Type4,
  Type5,
  Type6,
  Type7,
  Type8,
  Type9,
  Type10 
}

public enum DCGender
{
  Unknown,
  Male,
  Female 
}
