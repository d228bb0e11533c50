/// <summary>
/// Movement directions and piece kinds. PieceType.NULL has the value zero, so it is the default for
/// an unset PieceType.
/// </summary>
public enum Direction{LEFT,RIGHT,UP,DOWN}

public enum PieceType{NULL,KEYBOX,RECT1,RECT2,TLEFT,TRIGHT}
