<?xml version="1.0" encoding="utf-8"?>
<!-- Users.xml to /Units/Unit with the @userName of the user and the unit's @name. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:u="http://interfaces.zenleza.com/TalveVia/Users.xsd">
  <xsl:template match="/">
    <Units>
      <xsl:for-each select="u:Users/u:User/u:Unit">
        <Unit userName="{../@userName}" name="{@name}" />
      </xsl:for-each>
    </Units>
  </xsl:template>
</xsl:stylesheet>
