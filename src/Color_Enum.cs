//
// The colour of each character's end screen tag; the values index CharacterAssets.end_tags' arrays of 4
//
public enum Color_Enum {Green,Pink,Orange,Yellow};
