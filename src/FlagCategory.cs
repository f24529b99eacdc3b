public enum FlagCategory
{
    National = 0, // Flag legitimacy per the country
    Special = 1,  // Flag has significance other than country or faction such as unit branches
    Default = 2  // Flag has no significance and is the generic welbevel provided flag
}
