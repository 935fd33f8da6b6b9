/// <summary>
/// Steps run from CLICK_HOUSE to END; values count up from zero in declaration order, so inserting
/// or reordering steps renumbers every later one.
/// </summary>
public enum NewBieStep
{
    CLICK_HOUSE,
    CLICK_ADD,
    EMPTY1,
    CLICK_FUCK,
    EMPTY2,
    CLICK_STORE,
    CLICK_ITEM,
    WAIT_100SON,
    CLICK_ADD2,
    CLICK_STORE1,
    CLICK_CELL,
    CLICK_MOUNTAIN,
    CLICK_ATTMOUNTAIN,
    CLICK_STORE2,
    CLICK_SKILL,
    CLICK_USESKILL,
    CLICK_STORE3,
    CLICK_STORE4,
    CLICK_SHAREWX,
    CLICK_ITEM2,
    END
} 
