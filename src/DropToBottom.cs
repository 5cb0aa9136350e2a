/*
 * Unhittable piece whose lettered subclasses all count as one spawn type, since IsSameSpawnType
 * only tests for the shared base class.
 */
using UnityEngine;

public class DropToBottom : Piece {
    public override bool CanBeHit(HitMark hit) {
        return false;
    }

    public override bool IsSameSpawnType(Piece piece) {
        return piece is DropToBottom;
    }
}

public class DropToBottomA : DropToBottom {
}

public class DropToBottomB : DropToBottom {
}

public class DropToBottomC : DropToBottom {
}

public class DropToBottomD : DropToBottom {
}
