namespace GalriTia.Common.Base
{
  /// <summary>
  /// Who the file associations are registered for: nobody, the current user (HKCU) or all users
  /// (machine-wide, needs elevation).
  /// </summary>
  public enum FileAssociationMode
  {
    None,
    ForMe,
    ForAll
  }
}
