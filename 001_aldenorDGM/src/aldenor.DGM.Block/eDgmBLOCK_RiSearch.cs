namespace aldenor.DGM
{
    //**
    // Suchrichtung beim Verfolgen der Randkanten; zyklisch WEST -> NORD -> OST -> SUED
    //**
    public enum eDgmBLOCK_RiSearch
    {
        RI_WEST = 0,
        RI_NORD = 1,
        RI_OST = 2,
        RI_SUED = 3
    }
}
