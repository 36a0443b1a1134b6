/* Stand-in for the macOS ApplicationServices framework: AXIsProcessTrusted, answered by the managed stand-in (AccessibilityTrust.cs) through the query it registers. */
static int (*trust_query)(void);

void ApplicationServicesStandInSetTrustQuery(int (*query)(void))
{
    trust_query = query;
}

int AXIsProcessTrusted(void)
{
    return trust_query != 0 && trust_query();
}
