/// <summary>
/// The accessory IDs that SpineEdit shows.
/// </summary>
public enum AccessoriesType { Kinh = 1, No = 2, Rau = 3, Gay = 4 }
