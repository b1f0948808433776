/* Stand-in for ole32.dll: CoInitializeSecurity. There is no COM here, so process security is accepted as given (S_OK). */
int CoInitializeSecurity(void *desc, int count, void *services, void *reserved1, int authn, int imp, void *auth, int caps, void *reserved3)
{
    (void)desc; (void)count; (void)services; (void)reserved1; (void)authn; (void)imp; (void)auth; (void)caps; (void)reserved3;
    return 0;
}
