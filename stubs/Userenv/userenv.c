/* Stand-in for Windows' Userenv.dll: GetProfileType reports a local profile (0) and succeeds. */
int GetProfileType(unsigned int *flags)
{
    *flags = 0;
    return 1;
}
