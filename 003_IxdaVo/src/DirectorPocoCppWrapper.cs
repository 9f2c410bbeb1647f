namespace IxdaVo
{
}
