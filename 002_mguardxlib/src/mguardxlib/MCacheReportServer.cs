namespace mguardxlib
{
}
