/*
 * Thirty-four two-letter country keys in alphabetical order, with None last at 34. Inserting a
 * code shifts the integer value of every later member.
 */
namespace Tarneeb.Enums
{
    public enum Country
    {
        AE,
        AT,
        AU,
        BH,
        BR,
        CA,
        DE,
        DJ,
        DK,
        DZ,
        EG,
        ES,
        GB,
        IQ,
        IT,
        JO,
        KM,
        KW,
        LB,
        LY,
        MA,
        MR,
        OM,
        PS,
        QA,
        SA,
        SD,
        SO,
        SY,
        TN,
        UA,
        US,
        VN,
        YE,
        None,
    }
}
