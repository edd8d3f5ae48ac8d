/*
 * Declares three small enums whose members have explicit values starting at zero.
 */
namespace PriteTra
{
    public enum e_Account_Entry_Action
    {
        aea_NoAction = 0,
        aea_Skip = 1,
        aea_Trouble  = 2
    }

    public enum e_Code_List_Type
    {
        clt_Skip = 0,
        clt_Trouble = 1
    }

    public enum e_Read_Direction
    {
        rd_Forward = 0,
        rd_Reverse = 1
    }
}
